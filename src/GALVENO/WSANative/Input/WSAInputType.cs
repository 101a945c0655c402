/*
 * Lists the input kinds told apart: touch, pen and mouse.
 */
namespace GALVENO.WSANative.Input
{
    public enum WSAInputType
	{
		Touch,
		Pen,
		Mouse
	}
}
