/*
 * Holds a font as four plain values (family name, unit, size and style), each exposed as a
 * settable property, and rebuilds a Font from them with ToFont. Equals, == and != compare all four
 * values, so copies taken from fonts with the same values compare equal.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace CalendarGadget {
    public struct XmlFont {
        private string fontFamily;
        private GraphicsUnit graphicsUnit;
        private float size;
        private FontStyle style;

        public XmlFont(Font font) {
            Throw.IfNull(font, "font");

            // Only the family name is kept, so the struct holds no reference to the Font or its
            // GDI+ family object.
            fontFamily = font.FontFamily.Name;
            graphicsUnit = font.Unit;
            size = font.Size;
            style = font.Style;
        }

        /// <summary>
        /// Each call creates a new Font, which is disposable and belongs to the caller.
        /// </summary>
        public Font ToFont() {
            return new Font(fontFamily, size, style, graphicsUnit);
        }

        public String FontFamily {
            get { return fontFamily; }
            set { fontFamily = value; }
        }

        public GraphicsUnit GraphicsUnit {
            get { return graphicsUnit; }
            set { graphicsUnit = value; }
        }

        public float Size {
            get { return size; }
            set { size = value; }
        }

        public FontStyle Style {
            get { return style; }
            set { style = value; }
        }

        public override bool Equals(object obj) {
            return (obj is XmlFont) && this == (XmlFont)obj;
        }

        public override int GetHashCode() {
            return fontFamily.GetHashCode() ^ graphicsUnit.GetHashCode() ^ size.GetHashCode() ^ style.GetHashCode();
        }

        public static bool operator == (XmlFont left, XmlFont right) {
            // Size is compared exactly, so 12f and 12.0001f count as different fonts.
            return left.fontFamily == right.fontFamily && left.graphicsUnit == right.graphicsUnit && left.size == right.size && left.style == right.style;
        }

        public static bool operator != (XmlFont left, XmlFont right) {
            return !(left == right);
        }
    }
}
