namespace talveren
{
	internal class AddressItem
	{
		#region Fields
		private string name = "";
		private string address = "";
		#endregion

		/// <summary>
		/// Creates a new AddressItem instance.
		/// </summary>
		public AddressItem()
		{
		}

		/// <summary>
		/// Creates a new AddressItem instance.
		/// </summary>
		/// <param name="Name">The name of the Address.</param>
		/// <param name="Address">The Email address.</param>
		public AddressItem(string Name, string Address)
		{
			name = Name;
			// The address is kept only if it has "@" and no "="; otherwise it stays empty.
			if (Address.IndexOf("@")>-1 && Address.IndexOf("=")==-1)
				address = Address;
		}

		/// <summary>
		/// Gets or sets the name of the address.
		/// </summary>
		public string Name
		{
			get {return name;}
			set {name = value;}
		}

		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		public string Address
		{
			set
			{
				// A value with "=" becomes the name when one is set; any other rejected value
				// keeps the previous address.
				if (value.IndexOf("@")>-1 && value.IndexOf("=")==-1)
					address = value;
				else if (value.IndexOf("=")>-1 && name != string.Empty)
					address = name;
			}
			get {return address;}
		}

		/// <summary>
		/// Gets the name of the address.
		/// </summary>
		public string DisplayAddress
		{
			get 
			{
				if (name != string.Empty && address != string.Empty && name != address)
					return name + " [" + address + "]";
				else if (address != string.Empty)
					return address;
				else
					return name;
			}
		}

		/// <summary>
		/// Gets the name of the address in HTML format.
		/// </summary>
		public string DisplayAddressHTML
		{
			get 
			{
				if (name != string.Empty && name != address)
					return "<a href='mailto:" + address + "'>" + name + " [" + address + "]" + "</a>";
				else if (address != string.Empty)
					return "<a href='mailto:" + address + "'>" + address + "</a>";
				else
					return name;
			}
		}
	}
}
