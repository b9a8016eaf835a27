/*
 * Designer entry for a Hashtable control, passing creation and loading from a saved string to
 * CDesignSimple under the type name "Hashtable".
 */
namespace Dbasic.DesignControls
{
    internal class CDesignHashtable : CDesignSimple
    {
        public CDesignHashtable(frmDesign frmDesign) : base(frmDesign, "Hashtable")
        {
        }

        public static void FromString(frmDesign frmDesign, string s)
        {
            CDesignSimple.FromString(frmDesign, s, "Hashtable");
        }
    }
}
