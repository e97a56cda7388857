/*
 * Reservation shape with no JSON mapping, holding identity, room, guest names, event, company and
 * charge settings.
 */
namespace Warehouse.AdvancedOperations.HotelLink.Model
{
	class HotelReservation
	{
		public string Id { get; set; }

		public string Room { get; set; }

		public long RoomId { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		/// <summary>
		/// Joins first and last name with a space when both are non-blank, otherwise returns
		/// whichever one is non-blank, or an empty string.
		/// </summary>
		public string FullName
		{
			get
			{
				if (!string.IsNullOrWhiteSpace(FirstName) && !string.IsNullOrWhiteSpace(LastName))
				{
					return FirstName + " " + LastName;
				}

				if (!string.IsNullOrWhiteSpace(FirstName))
				{
					return FirstName;
				}

				if (!string.IsNullOrWhiteSpace(LastName))
				{
					return LastName;
				}

				return string.Empty;
			}
		}

		public string Event { get; set; }

		public string Company { get; set; }

		public bool CanAcceptRoomCharge { get; set; }

		/// <summary>
		/// Nullable, so a missing limit stays distinct from a limit of zero.
		/// </summary>
		public double? CreditLimit { get; set; }
	}
}
