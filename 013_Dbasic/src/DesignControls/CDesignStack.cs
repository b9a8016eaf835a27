/*
 * Design placeholder for a stack, serialised and copied under type name "Stack".
 */
namespace Dbasic.DesignControls
{
	class CDesignStack : CDesignSimple
	{
		public CDesignStack(frmDesign frmDesign) : base(frmDesign,"Stack")
		{
		}
		public static void FromString(frmDesign frmDesign,string s)
		{
			CDesignSimple.FromString(frmDesign,s,"Stack");
		}
	}
}
