/*
 * Defines the attribute values for cards and the results of a game or turn. SetHelper does
 * arithmetic on the first four enums and loops over them, so each must keep three members numbered
 * 0, 1, 2.
 */
namespace Norterio.SetGame.Objects
{
    public enum Color
    {
        Red = 0, 
        Green, 
        Purple
    }

    public enum Shading
    {
        Open, 
        Solid, 
        Striped
    }

    public enum Number
    {
        One, 
        Two, 
        Three
    }

    public enum Symbol
    {
        Diamond, 
        Squiggle, 
        Stadium
    }

    public enum GameState
    {
        Playing, 
        PlayerWins, 
        PlayerLooses
    }

    public enum TurnResult
    {
        /// <summary>
        /// Starting at 1 means the default value, zero, is neither result.
        /// </summary>
        Success = 1, 
        Failure
    }
}
