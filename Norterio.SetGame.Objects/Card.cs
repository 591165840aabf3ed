/*
 * Represents one card through its four attributes and the screen rectangle it is drawn in.
 * Equality and hashing use only the four attributes, so two separately built cards with the same
 * attributes are equal and ClientArea is ignored. Key packs the attributes into a four-character
 * string, which CardCollection uses as its lookup key.
 */
using System;
using System.Drawing;

namespace Norterio.SetGame.Objects
{
    public class Card : IEquatable<Card>
    {
        public Rectangle ClientArea { get; set; }

        /// <param name="x">in client coordinates</param>
        /// <param name="y">in client coordinates</param>
        public bool HitTest(int x, int y)
        {
            return ClientArea.Contains(x, y);
        }

        /// <summary>
        /// XmlSerializer, which GameManager uses to save and load, needs a public parameterless
        /// constructor to rebuild cards.
        /// </summary>
        public Card() {}

        public Card(Number number, Symbol symbol, Shading shading, Color color)
        {
            Number = number;
            Symbol = symbol;
            Shading = shading;
            Color = color;
        }

        public Number Number { get; set; }

        public Symbol Symbol { get; set; }

        public Shading Shading { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// The order is number, color, shading, symbol. For example, Two Green Striped Squiggle
        /// gives "2gss". Each letter is unique within its position, so distinct cards get distinct
        /// keys. The key is computed on every read.
        /// </summary>
        public string Key
        {
            get
            {
                return string.Format("{0}{1}{2}{3}",
                                     NumberChar, ColorChar, ShadingChar, SymbolChar);
            }
        }

        private string NumberChar
        {
            get
            {
                switch (Number)
                {
                    case Number.One:
                        return "1";
                    case Number.Two:
                        return "2";
                    // Three, and any out-of-range value cast to the enum, map to "3". The other
                    // attribute switches fall back the same way.
                    default:
                        return "3";
                }
            }
        }

        private string ColorChar
        {
            get
            {
                switch (Color)
                {
                    case Color.Red:
                        return "r";
                    case Color.Green:
                        return "g";
                    default:
                        return "p";
                }
            }
        }

        private string ShadingChar
        {
            get
            {
                switch (Shading)
                {
                    case Shading.Solid:
                        return "f";
                    case Shading.Striped:
                        return "s";
                    default:
                        return "e";
                }
            }
        }

        private string SymbolChar
        {
            get
            {
                switch (Symbol)
                {
                    case Symbol.Diamond:
                        return "d";
                    case Symbol.Squiggle:
                        return "s";
                    default:
                        return "o";
                }
            }
        }

        public bool Equals(Card obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The four enum values are compared through object.Equals. ClientArea takes no part.
            return Equals(obj.Number, Number) && Equals(obj.Symbol, Symbol) && Equals(obj.Shading, Shading) && Equals(obj.Color, Color);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The type check is exact, so an instance of a subclass never equals a Card here.
            if (obj.GetType() != typeof (Card)) return false;
            return Equals((Card) obj);
        }

        public override int GetHashCode()
        {
            // The four enum hashes are combined with multiplier 397. Overflow wraps under
            // unchecked. Because the same fields are used as in Equals, equal cards hash alike.
            unchecked
            {
                int result = Number.GetHashCode();
                result = (result*397) ^ Symbol.GetHashCode();
                result = (result*397) ^ Shading.GetHashCode();
                result = (result*397) ^ Color.GetHashCode();
                return result;
            }
        }

        public static bool operator ==(Card left, Card right)
        {
            // The static object.Equals treats two nulls as equal and one null as unequal, and
            // otherwise calls the override.
            return Equals(left, right);
        }

        public static bool operator !=(Card left, Card right)
        {
            return !Equals(left, right);
        }
    }
}
