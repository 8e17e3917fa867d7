using System;

namespace CalendarGadget
{
	/// <summary>
	/// Holding area for common methods that throw exceptions.
	/// </summary>
	/// <remarks>
	/// Typically these were mearly sprinkilings off the Demeter rule (avoid..).
	/// But they do get confusing when all the exceptions done the same way.
	/// </remarks>
	internal static class Throw
	{
		#region Representation
		private const string notSpecified = "not specified";
		#endregion

		#region Utility Methods
		/// <summary>
		/// Throw an exception if an argument is empty.
		/// When this exception is nested within a constructor,
		/// use of this exception prevents the construction of a valid object.
		/// </summary>
		/// <param name="arg">The argument that is tested against null.</param>
		/// <param name="name">The name of the argument as defined by the caller.
		/// This provides a hint as to the context of the failure.</param>
		internal static void IfNull(object arg, string name) {
			if (arg == null) {
				// A null name is replaced by "not specified" so the exception still carries a
				// parameter name.
				throw new ArgumentNullException(name ?? notSpecified);
			}
		}

		/// <summary>
		/// Throw an exception if an argument is empty or null.
		/// When this exception is nested within a constructor,
		/// use of this exception prevents the construction of a valid object.
		/// </summary>
		/// <param name="arg">The argument that is tested against nullOrEmpty.</param>
		/// <param name="name">The name of the argument as defined by the caller.
		/// This provides a hint as to the context of the failure.</param>
		internal static void IfNullOrEmpty(string arg, string name) {
			if (string.IsNullOrEmpty(arg)) {
				// Null and empty are told apart: null gives ArgumentNullException, empty gives
				// ArgumentException with message "empty".
				throw (arg == null) ? new ArgumentNullException(name ?? notSpecified) : new ArgumentException("empty", name ?? notSpecified);
			}
		}
		#endregion
	}
}
