/*
 * Turns a System.Drawing Image into an OLE IPictureDisp through the protected static helper
 * inherited from AxHost.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using stdole;

public sealed class ConvertImage : AxHost 
{
	private ConvertImage() : base(null)
	{
	}
	public static IPictureDisp Convert(Image image) 
	{
		return (IPictureDisp)GetIPictureDispFromPicture(image);
	}
}
