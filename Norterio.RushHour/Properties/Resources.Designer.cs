namespace Norterio.RushHour.Properties {
    /// <summary>
    ///   Uma classe de recurso fortemente tipado para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute novamente ResGen
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache de Norterio.RushHour.Properties.Resources.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Norterio.RushHour.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam esta classe de recurso fortemente tipado.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string about {
            get {
                return ResourceManager.GetString("about", resourceCulture);
            }
        }
        
        internal static string aboutTitle {
            get {
                return ResourceManager.GetString("aboutTitle", resourceCulture);
            }
        }
        
        internal static string allPuzzlesSolved {
            get {
                return ResourceManager.GetString("allPuzzlesSolved", resourceCulture);
            }
        }
        
        internal static string backGroundTitle {
            get {
                return ResourceManager.GetString("backGroundTitle", resourceCulture);
            }
        }
        
        internal static string cancelButton {
            get {
                return ResourceManager.GetString("cancelButton", resourceCulture);
            }
        }
        
        internal static string exitButtonText {
            get {
                return ResourceManager.GetString("exitButtonText", resourceCulture);
            }
        }
        
        internal static string exitGameQuestion {
            get {
                return ResourceManager.GetString("exitGameQuestion", resourceCulture);
            }
        }
        
        internal static string generalErrorInfo {
            get {
                return ResourceManager.GetString("generalErrorInfo", resourceCulture);
            }
        }
        
        internal static string helpContent {
            get {
                return ResourceManager.GetString("helpContent", resourceCulture);
            }
        }
        
        internal static string helpTitle {
            get {
                return ResourceManager.GetString("helpTitle", resourceCulture);
            }
        }
        
        internal static string infoString {
            get {
                return ResourceManager.GetString("infoString", resourceCulture);
            }
        }
        
        internal static string languageTitleOption {
            get {
                return ResourceManager.GetString("languageTitleOption", resourceCulture);
            }
        }
        
        internal static string levelAdvanced {
            get {
                return ResourceManager.GetString("levelAdvanced", resourceCulture);
            }
        }
        
        internal static string levelBeginner {
            get {
                return ResourceManager.GetString("levelBeginner", resourceCulture);
            }
        }
        
        internal static string levelExpert {
            get {
                return ResourceManager.GetString("levelExpert", resourceCulture);
            }
        }
        
        internal static string levelIntermediate {
            get {
                return ResourceManager.GetString("levelIntermediate", resourceCulture);
            }
        }
        
        internal static string levelsButtonText {
            get {
                return ResourceManager.GetString("levelsButtonText", resourceCulture);
            }
        }
        
        internal static string looseInfo {
            get {
                return ResourceManager.GetString("looseInfo", resourceCulture);
            }
        }
        
        internal static string menuAboutText {
            get {
                return ResourceManager.GetString("menuAboutText", resourceCulture);
            }
        }
        
        internal static string menuButtonText {
            get {
                return ResourceManager.GetString("menuButtonText", resourceCulture);
            }
        }
        
        internal static string menuHelpText {
            get {
                return ResourceManager.GetString("menuHelpText", resourceCulture);
            }
        }
        
        internal static string menuLevelsText {
            get {
                return ResourceManager.GetString("menuLevelsText", resourceCulture);
            }
        }
        
        internal static string menuNewGameText {
            get {
                return ResourceManager.GetString("menuNewGameText", resourceCulture);
            }
        }
        
        internal static string menuOptionsText {
            get {
                return ResourceManager.GetString("menuOptionsText", resourceCulture);
            }
        }
        
        internal static string menuReturnText {
            get {
                return ResourceManager.GetString("menuReturnText", resourceCulture);
            }
        }
        
        internal static string menuScoresText {
            get {
                return ResourceManager.GetString("menuScoresText", resourceCulture);
            }
        }
        
        internal static string newGameQuestion {
            get {
                return ResourceManager.GetString("newGameQuestion", resourceCulture);
            }
        }
        
        internal static string newGameTitle {
            get {
                return ResourceManager.GetString("newGameTitle", resourceCulture);
            }
        }
        
        internal static string nextLevelButton {
            get {
                return ResourceManager.GetString("nextLevelButton", resourceCulture);
            }
        }
        
        internal static string noButton {
            get {
                return ResourceManager.GetString("noButton", resourceCulture);
            }
        }
        
        internal static string noHint {
            get {
                return ResourceManager.GetString("noHint", resourceCulture);
            }
        }
        
        internal static string noMoreCardsCanBeAdded {
            get {
                return ResourceManager.GetString("noMoreCardsCanBeAdded", resourceCulture);
            }
        }
        
        internal static string noSets {
            get {
                return ResourceManager.GetString("noSets", resourceCulture);
            }
        }
        
        internal static string okButton {
            get {
                return ResourceManager.GetString("okButton", resourceCulture);
            }
        }
        
        internal static string optionsTitle {
            get {
                return ResourceManager.GetString("optionsTitle", resourceCulture);
            }
        }
        
        internal static string puzzleSolved {
            get {
                return ResourceManager.GetString("puzzleSolved", resourceCulture);
            }
        }
        
        internal static string resetButtonText {
            get {
                return ResourceManager.GetString("resetButtonText", resourceCulture);
            }
        }
        
        internal static string saveGameQuestion {
            get {
                return ResourceManager.GetString("saveGameQuestion", resourceCulture);
            }
        }
        
        internal static string saveScore {
            get {
                return ResourceManager.GetString("saveScore", resourceCulture);
            }
        }
        
        internal static string scoreInfo {
            get {
                return ResourceManager.GetString("scoreInfo", resourceCulture);
            }
        }
        
        internal static string scoreSavedAt {
            get {
                return ResourceManager.GetString("scoreSavedAt", resourceCulture);
            }
        }
        
        internal static string simpleMode {
            get {
                return ResourceManager.GetString("simpleMode", resourceCulture);
            }
        }
        
        internal static string soundsOption {
            get {
                return ResourceManager.GetString("soundsOption", resourceCulture);
            }
        }
        
        internal static string winInfo {
            get {
                return ResourceManager.GetString("winInfo", resourceCulture);
            }
        }
        
        internal static string yesButton {
            get {
                return ResourceManager.GetString("yesButton", resourceCulture);
            }
        }
    }
}
