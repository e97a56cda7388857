/*
 * Holds one stored image of a location as a bindable object whose columns DbColumn attributes map
 * to storage, and wraps the data access provider for loading, saving, deleting and reordering such
 * images. The static members also report each change to one static cache shared by all instances:
 * commits and single loads pass the image to it, deletes remove it by id, and a reorder clears it
 * whole. An image is addressed either by its own id or by the triple of location id, position and
 * thumbnail flag, which GetImages uses to match a batch fetch back to its request.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
	/// <summary>
	///     Use this class to access location image data.
	/// </summary>
	public class LocationImage : INotifyPropertyChanged, ICacheableImage<LocationImage>, ICloneable, IGroupGetImage<LocationImage>, IEntityImage
	{
		#region Fields

		private long id;
		private long locationId;
		private int position;
		private bool isThumbnail;
		private string description;
		private int width;
		private int height;
		private string format;
		private byte[] data;

		#endregion

		#region Constructors

		public LocationImage()
		{
		}

        #endregion
        #region Cache

        /// <summary>
        /// Shared by every instance and exposed through Cache; the methods below hand it each
        /// change they make to storage.
        /// </summary>
        private static readonly CacheImageCollection<LocationImage> cache = new CacheImageCollection<LocationImage>();

        #endregion

        #region Properties

        /// <summary>
        ///     Auto generated key of the image.
        /// </summary>
        [DbColumn(DataField.LocationImageId)]
		public long Id
		{
			get { return id; }
			set
			{
				if (value == id) return;
				id = value;
				OnPropertyChanged("Id");
			}
		}
		/// <summary>
		/// Writes the same field as LocationId but raises no PropertyChanged, so listeners on
		/// LocationId do not see changes made through this setter.
		/// </summary>
		public long EntityId
		{
			get { return locationId; }
			set
			{
				locationId = value;
			}
		}
		/// <summary>
		///     Location id of the image.
		/// </summary>
		[DbColumn(DataField.LocationImageLocationId)]
		public long LocationId
		{
			get { return locationId; }
			set
			{
				if (value == locationId) return;
				locationId = value;
				OnPropertyChanged("LocationId");
			}
		}

		/// <summary>
		///     Position of the image.
		/// </summary>
		[DbColumn(DataField.LocationImagePosition)]
		public int Position
		{
			get { return position; }
			set
			{
				if (value == position) return;
				position = value;
				OnPropertyChanged("Position");
			}
		}

		/// <summary>
		///     Indicates whether the image is thumbnail.
		/// </summary>
		[DbColumn(DataField.LocationImageIsThumbnail)]
		public bool IsThumbnail
		{
			get { return isThumbnail; }
			set
			{
				if (value.Equals(isThumbnail)) return;
				isThumbnail = value;
				OnPropertyChanged("IsThumbnail");
			}
		}

		/// <summary>
		///     Description of the image.
		/// </summary>
		[DbColumn(DataField.LocationImageDescription, 1024)]
		public string Description
		{
			get { return description; }
			set
			{
				if (value == description) return;
				description = value;
				OnPropertyChanged("Description");
			}
		}

		/// <summary>
		///     Width of the image.
		/// </summary>
		[DbColumn(DataField.LocationImageWidth)]
		public int Width
		{
			get { return width; }
			set
			{
				if (value == width) return;
				width = value;
				OnPropertyChanged("Width");
			}
		}

		/// <summary>
		///     Height of the image.
		/// </summary>
		[DbColumn(DataField.LocationImageHeight)]
		public int Height
		{
			get { return height; }
			set
			{
				if (value == height) return;
				height = value;
				OnPropertyChanged("Height");
			}
		}

		/// <summary>
		///     Format of the image.
		/// </summary>
		[DbColumn(DataField.LocationImageFormat)]
		public string Format
		{
			get { return format; }
			set
			{
				if (value == format) return;
				format = value;
				OnPropertyChanged("Format");
			}
		}

		/// <summary>
		///     Byte array of the image file.
		/// </summary>
		[DbColumn(DataField.LocationImageData)]
		public byte[] Data
		{
			get { return data; }
			set
			{
				// Equals(object, object) compares arrays by reference, so assigning a new array
				// with identical bytes still counts as a change and raises the event.
				if (Equals(value, data)) return;
				data = value;
				OnPropertyChanged("Data");
			}
		}
		public static CacheImageCollection<LocationImage> Cache
		{
			get { return cache; }
		}

        #endregion

        #region Methodgs

        /// <summary>
        ///     Adds or updates a location image in the data storage.
        /// </summary>
        public void CommitChanges()
		{
            // Storage is written first, so if the provider call throws, the cache is left
            // untouched.
            BusinessDomain.DataAccessProvider.AddUpdateLocationImage(this);
            cache.Set(this, true);
		}

		/// <summary>
		///     Deletes the location images with the given id from the data storage.
		/// </summary>
		public static void Delete(long locationImageId)
		{
            BusinessDomain.DataAccessProvider.DeleteLocationImage(locationImageId);
            cache.Remove(locationImageId, true);
		}

		/// <summary>
		///     Gets the <see cref="LocationImage" /> objects.
		/// </summary>
		public static LazyListModel<LocationImage> GetAll(long? locationId, bool thumbnailsOnly)
		{
            return BusinessDomain.DataAccessProvider.GetAllLocationImages<LocationImage>(locationId, thumbnailsOnly);
		}

		public static LocationImage Get(long locationId, int position, bool thumbnail)
		{
            // The provider's result goes to the cache with false, unlike the true used by
            // CommitChanges and Delete, and the caller receives what Set returns rather than the
            // provider's object directly.
            return cache.Set(BusinessDomain.DataAccessProvider.GetLocationImage<LocationImage>(locationId, position, thumbnail), false);
		}

		/// <summary>
		///     Reorders the specified thumbnail image so that it becomes the first one.
		/// </summary>
		public static void Reorder(long locationId, int primaryPosition)
		{
            BusinessDomain.DataAccessProvider.ReorderLocationImages(locationId, primaryPosition);
            // Reordering changes the position of more than one image, and position is part of how
            // Get and GetImages address an image, so the whole cache is cleared rather than single
            // entries.
            cache.Clear();
		}

		public object Clone()
		{
			// Shallow copy: the clone shares the same Data byte array and the current
			// PropertyChanged subscribers with the original.
			return MemberwiseClone();
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The local copy keeps a subscriber removed on another thread between the check and
			// the call from causing a null reference.
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

        #endregion


        public LocationImage GetEntityById(long entityId, int position, bool thumbnail)
        {
            return Get(entityId, position, thumbnail);
        }

        public System.Collections.Generic.IEnumerable<LocationImage> GetAllEntities()
        {
            return GetAll(null, false);
        }

        /// <summary>
        /// Fetches all requested images in one provider call without using the cache, then builds
        /// an array parallel to ids: slot i holds the fetched image whose location id, position and
        /// thumbnail flag equal ids[i], or null when none matched.
        /// </summary>
        public LocationImage[] GetImages(params ObjectsContainer<long, int, bool>[] ids)
        {
            var list = BusinessDomain.DataAccessProvider.GetLocationsImagesByIds<LocationImage>(ids);

            var array = new System.Collections.Generic.List<LocationImage>();

            foreach (var id in ids)
            {
                var index = list.IndexOf(x => x.locationId == id.Value1 && x.position == id.Value2 && x.isThumbnail == id.Value3);

                if (index < 0)
                {
                    array.Add(null);
                    continue;
                }

                array.Add(list[index]);
                // Removing the match means a triple requested twice needs two fetched rows; for
                // example, ids (7,0,true) and (7,0,true) with one matching row yield [image,
                // null].
                list.RemoveAt(index);
            }

            return array.ToArray();
        }
    }
}
