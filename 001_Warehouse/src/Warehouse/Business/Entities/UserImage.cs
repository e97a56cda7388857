/*
 * Holds one stored image of a user (position, thumbnail flag, size, format and raw bytes) and
 * sends its load, save, delete and reorder calls to BusinessDomain.DataAccessProvider while
 * keeping a shared static cache in step. Setters raise PropertyChanged only when the value
 * differs. Each write goes to the data provider first and only then updates the cache. GetImages
 * loads a batch and lines it up with the requested keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
	public class UserImage : INotifyPropertyChanged, ICacheableImage<UserImage>, ICloneable, IGroupGetImage<UserImage>, IEntityImage
	{
		private static readonly CacheImageCollection<UserImage> _listCache = new CacheImageCollection<UserImage>();
		private long _id;
		private long _entityId;
		private int _position;
		private bool _thumbnail;
		private string _description;
		private int _width;
		private int _height;
		private string _format;
		private byte[] _data;

		public UserImage()
		{
		}

		#region Properties

		[DbColumn(DataField.user_image_id)]
		public long Id
		{
			get { return _id; }
			set
			{
				if (value == _id) return;
				_id = value;
				OnPropertyChanged("Id");
			}
		}

		[DbColumn(DataField.user_id)]
		public long UserId {
			// UserId and EntityId read and write the same field, but only the UserId setter raises
			// PropertyChanged.
			get { return _entityId; }
			set
			{
				if (value == _entityId) return;
				_entityId = value;
				OnPropertyChanged("UserId");
			}
		}
		public long EntityId
		{
			get { return _entityId; }
			set { _entityId = value; }
		}


		[DbColumn(DataField.user_image_position)]
		public int Position
		{
			get { return _position; }
			set
			{
				if (value == _position) return;
				_position = value;
				OnPropertyChanged("Position");
			}
		}


		[DbColumn(DataField.user_image_thumbnail)]
		public bool IsThumbnail
		{
			get { return _thumbnail; }
			set
			{
				if (value.Equals(_thumbnail)) return;
				_thumbnail = value;
				OnPropertyChanged("Thumbnail");
			}
		}
		

		[DbColumn(DataField.user_image_description, 1024)]
		public string Description
		{
			get { return _description; }
			set
			{
				if (value == _description) return;
				_description = value;
				OnPropertyChanged("Description");
			}
		}
		

		[DbColumn(DataField.user_image_width)]
		public int Width
		{
			get { return _width; }
			set
			{
				if (value == _width) return;
				_width = value;
				OnPropertyChanged("Width");
			}
		}
		

		[DbColumn(DataField.user_image_height)]
		public int Height
		{
			get { return _height; }
			set
			{
				if (value == _height) return;
				_height = value;
				OnPropertyChanged("Height");
			}
		}
		

		[DbColumn(DataField.user_image_format)]
		public string Format
		{
			get { return _format; }
			set
			{
				if (value == _format) return;
				_format = value;
				OnPropertyChanged("Format");
			}
		}

		[DbColumn(DataField.user_image_data)]
		public byte[] Data
		{
			get { return _data; }
			set
			{
				// Equals on arrays compares references, so assigning a new array with the same
				// bytes still counts as a change.
				if (Equals(value, _data)) return;
				_data = value;
				OnPropertyChanged("Data");
			}
		}
		#endregion Properties

		public static CacheImageCollection<UserImage> Cache
		{
			get { return _listCache; }
		}

		
		public void CommitChanges()
		{
			BusinessDomain.DataAccessProvider.AddUpdateUserImage(this);
			// The cache is updated only after AddUpdateUserImage returns; if that call throws, the
			// cache is left as it was.
			_listCache.Set(this, true);
		}

		
		public static void Delete(Int64 userImageId)
		{
			BusinessDomain.DataAccessProvider.DeleteUserImage(userImageId);
			_listCache.Remove(userImageId, true);
		}
		
		public static LazyListModel<UserImage> GetAll(long? userId, bool thumbnailsOnly)
		{
			return BusinessDomain.DataAccessProvider.GetAllUserImages<UserImage>(userId, thumbnailsOnly);
		}

		public static UserImage Get(long userId, int position, bool thumbnail)
		{
			// The loaded image is passed to the cache's Set with false, and Set's result, not the
			// loaded object, is returned.
			return _listCache.Set(BusinessDomain.DataAccessProvider.GetUserImage<UserImage>(userId, position, thumbnail), false);
		}

		public static void Reorder(long userId, int primaryPosition)
		{
			BusinessDomain.DataAccessProvider.ReorderUserImages(userId, primaryPosition);
			// Clears every cached image, not only this user's, once the reorder is done.
			_listCache.Clear();
		}

		public object Clone()
		{
			// Shallow copy: the clone shares the Data array and the PropertyChanged subscribers
			// with the original.
			return MemberwiseClone();
		}

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// Copying the delegate to a local first keeps a concurrent unsubscribe from making it
			// null between the check and the call.
			var handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region Image

		public UserImage GetEntityById(long entityId, int position, bool thumbnail)
		{
			return Get(entityId, position, thumbnail);
		}

		public IEnumerable<UserImage> GetAllEntities() { return GetAll(null, false); }

		/// <summary>
		/// Returns one slot per requested key, in request order, with null where no loaded image
		/// matches EntityId, Position and IsThumbnail. Each match is removed from the loaded list,
		/// so a key asked for twice gets a second image only if the provider returned two. Example:
		/// keys (5,0,true) and (5,1,false) with only the second found give [null, image].
		/// </summary>
		public UserImage[] GetImages(params ObjectsContainer<long, int, bool>[] ids)
		{
			var imgList = BusinessDomain.DataAccessProvider.GetUsersImagesByIds<UserImage>(ids);
			var result = new List<UserImage>();
			foreach (var id in ids) {
				var idx = imgList.IndexOf(dbu => dbu.EntityId == id.Value1 && dbu.Position == id.Value2 && dbu.IsThumbnail == id.Value3);
				if (idx < 0) result.Add(null);
				else {
					result.Add(imgList[idx]);
					imgList.RemoveAt(idx);
				}
			}
			return result.ToArray();
		}

		#endregion Image
	}
}
