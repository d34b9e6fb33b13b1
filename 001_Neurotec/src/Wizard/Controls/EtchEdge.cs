/*
 * Lists the four sides: top, bottom, left and right.
 */
namespace Wizard.Controls
{
	public enum EtchEdge
	{
		Top,
		Bottom,
		Left,
		Right
	}
}
