/*
 * Describes one name offered for use in expressions: its text, an optional description and color,
 * an attached object, and display flags. The shorter constructors chain to the full one, which
 * sets Bold to true and Italic to false.
 */
using System.Drawing;

namespace TORLAFEN.UI.Expressions
{
    public struct ExpressionName
    {
        public readonly string Name;
        public readonly string Description;
        public readonly Color Color;
        /// <summary>
        /// Bold and Italic are the only fields that can change after construction.
        /// </summary>
        public bool Bold;
        public bool Italic;
        public readonly object CustomObject;

        public ExpressionName(string Name)
            : this(Name, Color.Empty, null)
        {
        }

        /// <summary>
        /// This form leaves Color empty and the attached object null. Forms without a description
        /// use string.Empty.
        /// </summary>
        public ExpressionName(string Name, string Description)
            : this(Name, Color.Empty, null, Description)
        {
        }

        public ExpressionName(string Name, Color Color, object CustomObject)
            : this(Name, Color, CustomObject, string.Empty)
        {
        }

        public ExpressionName(string Name, Color Color, object CustomObject, string Description)
        {
            this.Name = Name;
            this.Description = Description;
            this.Color = Color;
            this.CustomObject = CustomObject;
            Bold = true;
            Italic = false;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
