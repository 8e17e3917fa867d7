using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace CalendarGadget
	{
	/// <summary>
	/// Represents a collection of <see cref="Appointment"/> elements.
	/// </summary>
	/// <remarks>
	/// Keyed collection with Guid as the key.
	/// </remarks>
	public class AppointmentCollection : KeyedCollection<Guid, Appointment>
		{
		/// <summary>
		/// Initializes a new instance of the <see cref="AppointmentCollection"/> class.
		/// </summary>
		public AppointmentCollection()
			{
			}

		#region Constants

		// file we serialize to
		private const string appointmentBookFileName = "AppointmentBook.xml";
		private const string nameSpace = "CalendarGadget.AppointmentBook";

		#endregion

		#region AppointmentChanged event (Observer design pattern)
		/// <summary>
		/// Occurs when an <see cref="Appointment"/> changes.
		/// </summary>
		public event EventHandler AppointmentChanged;
		#endregion

		/// <summary>
		/// Adds a range of appointments to a collection.
		/// </summary>
		/// <param name="appointments">A collection of <see cref="Appointment"/> objects.</param>
		public void AddRange(IEnumerable<Appointment> appointments)
			{
			foreach (Appointment appointment in appointments)
				this.Add(appointment);
			}

		/// <summary>
		/// Notifies the <see cref="EventHandler"/> delegate if attached.
		/// </summary>
		/// <remarks>
		/// The appointment book file is also saved when this call is made.
		/// </remarks>
		public void OnAppointmentChanged()
			{
			// save appointments whenever they change
			Save();

			// notify delegate
			if (this.AppointmentChanged != null)
				this.AppointmentChanged(this, new EventArgs());
			}

		/// <summary>
		/// Returns all the times where events occur in the given year.
		/// </summary>
		/// <param name="year">The year of interest.</param>
		/// <returns>An array of <see cref="DateTime"/> declarations representing 
		/// all the time where events occur (with a unspecified time component).</returns>
		/// <remarks>
		/// The list contains duplicates.
		/// </remarks>
		public DateTime[] AppointmentTimes(int year)
			{
			List<DateTime> list = new List<DateTime>();
			foreach (Appointment appointment in this)
				list.AddRange(appointment.GetDates(year));
			list.Sort();
			return list.ToArray();
			}


		/// <summary>
		/// Returns the list of events that occur on a specific month.
		/// </summary>
		/// <param name="year">The year of interest.</param>
		/// <param name="month">The month of interest.</param>
		/// <returns>An array of Schedule entries.</returns>
		public Schedule[] Schedule(int year, int month)
			{
			if (year < 0 || year > 9999)
				throw new ArgumentOutOfRangeException("year", typeof(AppointmentCollection).Name);
			if (month < 1 || month > 12)
				throw new ArgumentOutOfRangeException("month", typeof(AppointmentCollection).Name);

			List<Schedule> list = new List<Schedule>();
			foreach (Appointment appointment in this)
				{
				DateTime[] times = appointment.GetDates(year);
				foreach (DateTime time in times)
					{
					if (time.Month == month)
						list.Add(new Schedule(time, appointment));
					}
				}

			// Sorting is essential to put entries in order.
			list.Sort();
			return list.ToArray();
			}

		/// <summary>
		/// Runs a dialog box that loads appointment group from an appointment book file.
		/// </summary>
		/// <param name="window">Window on which the open file dialog is rendered.</param>
		public void ImportAppointmentsDialog(IWin32Window window)
			{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Appointment files (*.cga)|*.cga|All files (*.*)|*.*";
			if (dialog.ShowDialog(window) == DialogResult.OK)
				{
				// Try loading the new file, which may fail.
				AppointmentCollection newCollection = AppointmentCollection.Load(dialog.FileName);

				foreach (Appointment newAppointment in newCollection)
					{
					// Contains matches by Identifier, the collection key, and not by title.
					if (this.Contains(newAppointment.Identifier))
						{
						string question = string.Format(CultureInfo.CurrentCulture, 
							"Appointment Book already has an Appointment Group named {0}. " +
							"Do you want to replace it?", newAppointment.Title);
						// No keeps the book's appointment and goes on with the rest of the file.
						if (!Program.Verify(question))
							continue;
						// KeyedCollection.Add throws ArgumentException for a key that is already
						// present, so the old entry goes first.
						this.Remove(newAppointment.Identifier);
						}

					this.Add(newAppointment);
					}

				this.OnAppointmentChanged();
				}
			}
		#region Static Methods

		/// <summary>
		/// Creates an <see cref="AppointmentCollection"/> from a file.
		/// </summary>
		/// <param name="fileName">The name (including path) to the file that is to be loaded.</param>
		/// <returns>A new <see cref="AppointmentCollection"/>.</returns>
		public static AppointmentCollection Load(string fileName)
			{
			// Both loads must use the same namespace as Save, or deserialization fails. DTDs and
			// external resolution are turned off for the file being read.
			using (FileStream file = new FileStream(fileName, FileMode.Open))
				{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(file, settings))
					{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(AppointmentCollection), nameSpace);
					return (AppointmentCollection)xmlSerializer.Deserialize(reader);
					}
				}
			}
		/// <summary>
		/// Loads the default book. A missing file or any load error gives an empty collection, and
		/// the error is logged instead of thrown.
		/// </summary>
		public static AppointmentCollection Load()
			{
			try
				{
				string path = Path.Combine(
					UserConfiguration.ApplicationDataPath(),
					appointmentBookFileName);
				if (File.Exists(path) == true)
					return AppointmentCollection.Load(path);
				}
			catch (Exception exception)
				{
				Program.LogError(exception.Message);
				}
			return new AppointmentCollection();
			}
		#endregion

		#region Methods

		/// <summary>
		/// Saves this instance of an <see cref="AppointmentCollection"/> to
		/// the default persistent storage location.
		/// </summary>
		/// <remarks>
		/// The data is restored the next time that the <see cref="AppointmentCollection"/> 
		/// file is loaded.
		/// The name is always <see cref="appointmentBookFileName"/>.
		/// </remarks>
		public void Save()
			{
			string applicationDataPath = UserConfiguration.ApplicationDataPath();

			// The data folder may not exist yet on first save.
			if (Directory.Exists(applicationDataPath) == false)
				Directory.CreateDirectory(applicationDataPath);

			string filePath = Path.Combine(applicationDataPath, appointmentBookFileName);
			this.Save(filePath);
			}

		/// <summary>
		/// Saves this instance of an <see cref="AppointmentCollection"/> to
		/// a specified file.
		/// </summary>
		///<param name="fileName">Name of the name file to store this instance of an <see cref="AppointmentCollection"/> in.</param>
		public void Save(string fileName)
			{
			// FileMode.Create truncates any existing file, so a failure during serialization
			// leaves a partial or empty book.
			using (FileStream file = new FileStream(fileName, FileMode.Create))
				{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(AppointmentCollection), nameSpace);
				xmlSerializer.Serialize(file, this);
				file.Flush();
				}
			}
		#endregion
		#region KeyedCollection overrides

		/// <inheritdoc/>
		protected override Guid GetKeyForItem(Appointment item)
			{
			return item.Identifier;
			}
		#endregion
		}
	}
