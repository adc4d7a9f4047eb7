/*
 * Holds the static read-only value RENDER_ALONE, which stays at the int default 0.
 */
namespace IxsaNix.Character
{
    public class TypeValues
    {
        public static readonly int RENDER_ALONE;
    }
}
