namespace talveren
{
	/// <summary>
	/// A custom button or custom menu entry defined under HKLM\SOFTWARE\talveren.
	/// </summary>
	public class CustomControl
	{
		#region Fields
		private string caption = "";
		private string controlType = "";
		private int faceID;
		private string iconPath = "";
		private string launch = "";
		private ArchivingTemplate archivingTemplate = null;
		private bool archiving = false;
		private bool enabled = false;
		#endregion

		#region Properties
		public string Caption
		{
			get {return caption;}
			set {caption = value;}
		}

		/// <summary>
		/// Button style: "Icon", "Caption", anything else icon and caption.
		/// </summary>
		public string ControlType
		{
			get {return controlType;}
			set {controlType = value;}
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

		public ArchivingTemplate ArchivingTemplate
		{
			get {return archivingTemplate;}
			set {archivingTemplate = value;}
		}

		/// <summary>
		/// Archives with its template (set by Check).
		/// </summary>
		public bool Archiving
		{
			get {return archiving;}
		}

		/// <summary>
		/// Has something to do: archiving or a program to launch (set by Check).
		/// </summary>
		public bool Enabled
		{
			get {return enabled;}
		}
		#endregion

		public CustomControl()
		{
		}

		/// <summary>
		/// Works out from the loaded values what the control does.
		/// </summary>
		public void Check()
		{
			archiving = (archivingTemplate != null);
			enabled = archiving || (launch != null && launch.Trim() != string.Empty);
		}
	}
}
