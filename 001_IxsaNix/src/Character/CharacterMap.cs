/*
 * Declares an abstract class derived from BaseCharacter; its only member is a protected, empty
 * constructor, so it adds no behavior of its own.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using System.Xml.Serialization;

namespace IxsaNix.Character
{
    public abstract class CharacterMap : BaseCharacter
    {

        /**********************
        ** コンストラクタ
        **********************/
        protected CharacterMap()
        {
        }

    }
}
