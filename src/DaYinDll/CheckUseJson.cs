/*
 * Declares plain string-property classes; Root nests one IDCardJsonText beside its own fields, so
 * one object carries both sets of values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DaYinDll
{
	public partial class DaYinDll
	{
	}

	/// <summary>
	/// Every property is a string, so nothing is parsed or checked here.
	/// </summary>
	public class IDCardJsonText
	{
		public string name { get; set; }

		public string gender { get; set; }

		public string folk { get; set; }

		public string birthday { get; set; }

		public string identification { get; set; }

		public string address { get; set; }

		public string agency { get; set; }

		public string expireStart { get; set; }

		public string expireEnd { get; set; }

		public string photo { get; set; }
	}

	public class Root
	{
		public string action { get; set; }

		public string roomNumber { get; set; }

		/// <summary>
		/// Stays null until assigned, so check it before reading its fields.
		/// </summary>
		public IDCardJsonText IDCardJsonText { get; set; }

		public string serialNumber { get; set; }

		public string newRoomNumber { get; set; }
	}
}
