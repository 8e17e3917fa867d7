using System;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CalendarGadget
	{
	/// <summary>
	/// Represents the settings kept for the user between sessions.
	/// </summary>
	public class UserConfiguration
		{
		#region Constants

		// file we serialize to
		private const string userConfigurationFileName = "UserConfiguration.xml";
		private const string nameSpace = "CalendarGadget.UserConfiguration";

		#endregion

		private string skinFileName;
		private Point appointmentDialogLocation;
		private Point editSkinDialogLocation;
		private Size editSkinDialogSize;

		#region Properties

		/// <summary>
		/// Gets or sets the skin file shown at start; none means the default skin.
		/// </summary>
		public string SkinFileName
			{
			get { return this.skinFileName; }
			set { this.skinFileName = value; }
			}

		public Point AppointmentDialogLocation
			{
			get { return this.appointmentDialogLocation; }
			set { this.appointmentDialogLocation = value; }
			}

		public Point EditSkinDialogLocation
			{
			get { return this.editSkinDialogLocation; }
			set { this.editSkinDialogLocation = value; }
			}

		public Size EditSkinDialogSize
			{
			get { return this.editSkinDialogSize; }
			set { this.editSkinDialogSize = value; }
			}

		#endregion

		#region Static Methods

		/// <summary>
		/// Returns the folder that holds the user's files of this application.
		/// </summary>
		public static string ApplicationDataPath()
			{
			return Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
				"CalendarGadget");
			}

		/// <summary>
		/// Loads the user's settings. A missing file gives the defaults, and so does an unreadable
		/// one, whose error is logged instead of thrown.
		/// </summary>
		public static UserConfiguration Load()
			{
			try
				{
				string path = Path.Combine(ApplicationDataPath(), userConfigurationFileName);
				if (File.Exists(path) == true)
					{
					using (XmlReader reader = XmlReader.Create(path))
						{
						XmlSerializer xmlSerializer = new XmlSerializer(typeof(UserConfiguration), nameSpace);
						return (UserConfiguration)xmlSerializer.Deserialize(reader);
						}
					}
				}
			catch (Exception exception)
				{
				Program.LogError(exception.Message);
				}
			return new UserConfiguration();
			}

		#endregion

		/// <summary>
		/// Saves the settings to the application data folder, creating it on first save.
		/// </summary>
		public void Save()
			{
			string applicationDataPath = ApplicationDataPath();
			if (Directory.Exists(applicationDataPath) == false)
				Directory.CreateDirectory(applicationDataPath);

			string filePath = Path.Combine(applicationDataPath, userConfigurationFileName);
			using (FileStream file = new FileStream(filePath, FileMode.Create))
				{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(UserConfiguration), nameSpace);
				xmlSerializer.Serialize(file, this);
				}
			}
		}
	}
