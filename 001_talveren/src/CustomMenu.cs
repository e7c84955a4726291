/*
 * Holds one menu entry's caption, face id, icon path and launch string, plus an untyped list of
 * child items. Each value is read and replaced through a plain property.
 */
using System.Collections;

namespace talveren
{
	public class CustomMenu
	{
		#region Fields
		private int faceID;
		private string caption = "";
		private string iconPath = "";
		private string launch = "";
		/// <summary>
		/// Starts as an empty list, so Items is not null unless a caller assigns null.
		/// </summary>
		private ArrayList items = new ArrayList();
		#endregion

		#region Properties
		public string Caption
		{
			get {return caption;}
			set {caption = value;}
		}

		public int FaceID
		{
			get {return faceID;}
			set {faceID = value;}
		}

		public string IconPath
		{
			get {return iconPath;}
			set {iconPath = value;}
		}

		public string Launch
		{
			get {return launch;}
			set {launch = value;}
		}

		public ArrayList Items
		{
			get {return items;}
			set {items = value;}
		}
		#endregion
		public CustomMenu()
		{
		}
	}
}
