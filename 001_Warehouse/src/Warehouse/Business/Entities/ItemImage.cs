using System;
using System.ComponentModel;
using Warehouse.Data;
using Warehouse.Data.Model;
using System.Collections.Generic;

namespace Warehouse.Business.Entities
{
	/// <summary>
	/// Representa uma imagem de um item
	/// </summary>
	public class ItemImage : INotifyPropertyChanged, ICacheableImage<ItemImage>, ICloneable, IGroupGetImage<ItemImage>, IEntityImage
	{
		private long _id;

		[DbColumn(DataField.Id_ItemImage)]
		public long Id
		{
			get { return _id; }
			set
			{
				if (value == _id)
					return;
				_id = value;
				NotifyPropertyChanged("Id");
			}
		}

		/// <summary>
		/// EntityId and ItemId share one field, but setting EntityId raises no change notification.
		/// </summary>
		public long EntityId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}

		private long _itemId;

		[DbColumn(DataField.Id_ItemImage_Item)]
		public long ItemId
		{
			get { return _itemId; }
			set
			{
				if (value == _itemId)
					return;
				_itemId = value;
				NotifyPropertyChanged("ItemId");
			}
		}

		private int _position;

		[DbColumn(DataField.Id_ItemImage_OrderNo)]
		public int Position
		{
			get { return _position; }
			set
			{
				if (value == _position)
					return;
				_position = value;
				NotifyPropertyChanged("Position");
			}
		}

		private bool _isThumbnail;

		[DbColumn(DataField.Id_ItemImage_Thumbnail)]
		public bool IsThumbnail
		{
			get { return _isThumbnail; }
			set
			{
				if (value.Equals(_isThumbnail))
					return;
				_isThumbnail = value;
				NotifyPropertyChanged("IsThumbnail");
			}
		}

		private string _description;

		[DbColumn(DataField.Id_ItemImage_Description, 1024)]
		public string Description
		{
			get { return _description; }
			set
			{
				if (value == _description)
					return;
				_description = value;
				NotifyPropertyChanged("Description");
			}
		}
		private int _width;

		[DbColumn(DataField.Id_ItemImage_Width)]
		public int Width
		{
			get { return _width; }
			set
			{
				if (value == _width)
					return;
				_width = value;
				NotifyPropertyChanged("Width");
			}
		}

		private int _height;

		[DbColumn(DataField.Id_ItemImage_Height)]
		public int Height
		{
			get { return _height; }
			set
			{
				if (value == _height)
					return;
				_height = value;
				NotifyPropertyChanged("Height");
			}
		}

		private string _format;

		[DbColumn(DataField.Id_ItemImage_Format)]
		public string Format
		{
			get { return _format; }
			set
			{
				if (value == _format)
					return;
				_format = value;
				NotifyPropertyChanged("Format");
			}
		}

		private byte[] _data;

		[DbColumn(DataField.Id_ItemImage_Data)]
		public byte[] Data
		{
			get { return _data; }
			set
			{
				// Equals here compares array references, so a new array with the same bytes still
				// counts as a change.
				if (Equals(value, _data))
					return;
				_data = value;
				NotifyPropertyChanged("Data");
			}
		}

        private static readonly CacheImageCollection<ItemImage> _cache = new CacheImageCollection<ItemImage>();

        public static CacheImageCollection<ItemImage> Cache
        {
            get { return _cache; }
        }

        /// <summary>
        /// Persiste as alterações de uma imagem no item.
        /// </summary>
        public void CommitChanges()
        {
            BusinessDomain.DataAccessProvider.AddUpdateItemImage(this);
            // The cache is refreshed only after the data access call returns, so a failed save
            // leaves the cache untouched.
            _cache.Set(this, true);
        }

        /// <summary>
        /// Exclui uma imagem de um item.
        /// </summary>
        public static void Delete(long itemImageId)
        {
            BusinessDomain.DataAccessProvider.DeleteItemImage(itemImageId);
            // The row is deleted before its cache entry is removed, for the same reason.
            _cache.Remove(itemImageId, true);
        }

        /// <summary>
        /// Obtem todas as imagens de um determinado item ou de todos os itens.
        /// </summary>
        /// <param name="itemId">Id do item para filtrar as imagens, ou null para todas as imagens de todos os itens</param>
        public static LazyListModel<ItemImage> GetAll(long? itemId, bool thumbnailsOnly)
        {
            return BusinessDomain.DataAccessProvider.GetAllItemImages<ItemImage>(itemId, thumbnailsOnly);
        }

        /// <summary>
        /// Obtem uma determinada imagem de um item.
        /// </summary>
        /// <param name="itemId">Id do item que contém a imagem.</param>
        /// <param name="position">Posição da imagem no item.</param>
        public static ItemImage Get(long itemId, int position, bool thumbnail)
        {
            // The fetched image is passed through the cache, and the returned instance is what
            // callers get.
            return _cache.Set(BusinessDomain.DataAccessProvider.GetItemImage<ItemImage>(itemId, position, thumbnail), false);
        }

        /// <summary>
        /// Define qual é a imagem primária de um item.
        /// </summary>
        /// <param name="itemId">Id do item que contém as imagens.</param>
        /// <param name="primaryPosition">Posição da imagem para torna-la primária.</param>
        public static void Reorder(long itemId, int primaryPosition)
        {
            BusinessDomain.DataAccessProvider.ReorderItemImages(itemId, primaryPosition);
            // Reordering moves positions across all of the item's images, so the whole cache is
            // cleared instead of single entries.
            _cache.Clear();
        }

        /// <summary>
        /// Clona a imagem de um item.
        /// </summary>
        public object Clone()
        {
            // This is a shallow copy, so the clone shares the Data array and the PropertyChanged
            // subscribers.
            return MemberwiseClone();
        }

        public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(String info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

        public ItemImage GetEntityById(long entityId, int position, bool thumbnail)
        {
            return Get(entityId, position, thumbnail);
        }

        public IEnumerable<ItemImage> GetAllEntities()
        {
            // A null item id asks for the images of every item, thumbnails included.
            return GetAll(null, false);
        }

        public ItemImage[] GetImages(params ObjectsContainer<long, int, bool>[] ids)
        {
            var images = BusinessDomain.DataAccessProvider.GetItemsImagesByIds<ItemImage>(ids);
            var resultImages = new List<ItemImage>();
            int imageIndex;
            foreach (var identificator in ids)
            {
                // Each requested (item, position, thumbnail) key is matched against the fetched
                // batch, and the result keeps the order of ids.
                imageIndex = images.IndexOf(i =>
                    i.ItemId == identificator.Value1 &&
                    i.Position == identificator.Value2 &&
                    i.IsThumbnail == identificator.Value3
                );

                // A key with no matching image leaves a null in its slot, so the result length
                // always equals ids.Length.
                if (imageIndex < 0)
                    resultImages.Add(default);
                else
                {
                    resultImages.Add(images[imageIndex]);
                    // A matched image is removed so a repeated key cannot take it again; the
                    // duplicate gets a later match or null.
                    images.RemoveAt(imageIndex);
                }
            }

            return resultImages.ToArray();
        }
	}
}
