using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Warehouse.Data;
using Warehouse.Data.Model;
using System.ComponentModel;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Customer picture, identified by partner, position and thumbnail flag, with a shared static
    /// cache.
    /// </summary>
    public class PartnerImage : INotifyPropertyChanged, ICacheableImage<PartnerImage>, ICloneable, IGroupGetImage<PartnerImage>, IEntityImage
    {
        public PartnerImage()
        {
        }

        private long m_Id;
        [DbColumn(DataField.PartnerImage_Id)]
        /// <summary>
        /// Get or set the value of Id property.
        /// </summary>
        public long Id
        {
            get { return m_Id; }
            set
            {
                if (value != m_Id)
                {
                    m_Id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        private long m_PartnerId;
        
        /// <summary>
        /// Same backing field as PartnerId, but setting it raises no PropertyChanged event.
        /// </summary>
        public long EntityId
        {
            get { return m_PartnerId; }
            set
            {
                m_PartnerId = value;
            }
        }

        [DbColumn(DataField.PartnerImage_PartnerId)]
        public long PartnerId
        {
            get { return m_PartnerId; }
            set
            {
                if (value != m_PartnerId)
                {
                    m_PartnerId = value;
                    OnPropertyChanged("PartnerId");
                }
            }
        }

        private int m_Position;
        [DbColumn(DataField.PartnerImage_Position)]
        /// <summary>
        /// Get or set the value of Position property.
        /// </summary>
        public int Position
        {
            get { return m_Position; }
            set
            {
                if (value != m_Position)
                {
                    m_Position = value;
                    OnPropertyChanged("Position");
                }
            }
        }

        private bool m_IsThumbnail;
        [DbColumn(DataField.PartnerImage_IsThumbnail)]
        /// <summary>
        /// Get or set the value of IsThumbnail property.
        /// </summary>
        public bool IsThumbnail
        {
            get { return m_IsThumbnail; }
            set
            {
                if (value == m_IsThumbnail)
                    return;

                m_IsThumbnail = value;
                OnPropertyChanged("IsThumbnail");
            }
        }

        private string m_Description;
        [DbColumn(DataField.PartnerImage_Description, 1024)]
        /// <summary>
        /// Get or set the value of Description property.
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set
            {
                if (value != m_Description)
                {
                    m_Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        private int m_Width;
        [DbColumn(DataField.PartnerImage_Width)]
        /// <summary>
        /// Get or set the value of Width property.
        /// </summary>
        public int Width
        {
            get { return m_Width; }
            set
            {
                if (value != m_Width)
                {
                    m_Width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        private int m_Height;
        [DbColumn(DataField.PartnerImage_Height)]
        /// <summary>
        /// Get or set the value of Height property.
        /// </summary>
        public int Height
        {
            get { return m_Height; }
            set
            {
                if (value != m_Height)
                {
                    m_Height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        private string m_Format;
        [DbColumn(DataField.PartnerImage_Format)]
        /// <summary>
        /// Get or set the value of Format property.
        /// </summary>
        public string Format
        {
            get { return m_Format; }
            set
            {
                if (value != m_Format)
                {
                    m_Format = value;
                    OnPropertyChanged("Format");
                }
            }
        }

        private byte[] m_Data;
        [DbColumn(DataField.PartnerImage_Data)]
        /// <summary>
        /// Get or set the value of Data property.
        /// </summary>
        public byte[] Data
        {
            get { return m_Data; }
            set
            {
                // Compares array references, not contents, so assigning a new array with equal
                // bytes still raises the event.
                if (value == m_Data)
                    return;

                m_Data = value;
                OnPropertyChanged("Data");
            }
        }

        static readonly CacheImageCollection<PartnerImage> partnerImagesCache = new CacheImageCollection<PartnerImage>();

        public static CacheImageCollection<PartnerImage> Cache
        {
            get { return partnerImagesCache; }
        }

        /// <summary>
        /// Commit the changes of this Partner Image.
        /// AddUpdate new if a new partner image and update it if has modifications.
        /// </summary>
        public void CommitChanges()
        {
            // The database write comes first so the cache only gets the image once it is stored.
            BusinessDomain.DataAccessProvider.AddUpdatePartnerImage(this);

            partnerImagesCache.Set(this, true);
        }

        /// <summary>
        /// Delete the specified partner image.
        /// </summary>
        /// <param name="partnerImageId">The id of the partner image to delete.</param>
        public static void Delete(long partnerImageId)
        {
            BusinessDomain.DataAccessProvider.DeletePartnerImage(partnerImageId);
            // The cache entry is removed after the database delete, keeping cache and storage in
            // step.
            partnerImagesCache.Remove(partnerImageId, true);
        }

        /// <summary>
        /// Gets a list of partner images.
        /// </summary>
        /// <param name="partnerId">The partner id of images to get. Set null if you want to show all images including not assigned to partner.</param>
        /// <param name="thumbnailsOnly">Set true if only thomb nails need to be obtained.</param>
        /// <returns>A LazyListModel containing images.</returns>
        public static LazyListModel<PartnerImage> GetAll(long? partnerId, bool thumbnailsOnly)
        {
            return BusinessDomain.DataAccessProvider.GetAllPartnerImages<PartnerImage>(partnerId, thumbnailsOnly);
        }

        /// <summary>
        /// Get the partner image object by partner Id and position.
        /// </summary>
        /// <param name="partnerId"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public static PartnerImage Get(long partnerId, int position, bool thumbnail)
        {
            // Whatever the data access returns is passed through the cache before it is handed
            // back.
            return partnerImagesCache.Set(BusinessDomain.DataAccessProvider.GetPartnerImage<PartnerImage>(partnerId, position, thumbnail), false);
        }

        /// <summary>
        /// Reorders the specified partners images. This function does not commit the changes.
        /// </summary>
        /// <param name="partnerId"></param>
        /// <param name="primaryPosition"></param>
        public static void Reorder(long partnerId, int primaryPosition)
        {
            // Reordering changes positions across the partner's images, so the whole cache is
            // cleared rather than single entries.
            BusinessDomain.DataAccessProvider.ReorderPartnerImages(partnerId, primaryPosition);
            partnerImagesCache.Clear();
        }

        /// <summary>
        /// Clones the PartnerImage object.
        /// </summary>
        /// <returns>Cloned object</returns>
        public object Clone()
        {
            // The Data array is shared with the clone, so changing its bytes in place affects both
            // objects.
            return this.MemberwiseClone(); // shallow copy
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public PartnerImage GetEntityById(long entityId, int position, bool thumbnail)
        {
            return Get(entityId, position, thumbnail);
        }

         /// <summary>
         /// Passing null for the partner includes images not assigned to any partner.
         /// </summary>
         public IEnumerable<PartnerImage> GetAllEntities()
         {
            return GetAll(null, false);
         }

        /// <summary>
        /// Returns one slot per requested key in the same order, with null where no image matched.
        /// </summary>
        public PartnerImage[] GetImages(params ObjectsContainer<long, int, bool>[] ids)
        {
            var retriveEntities = BusinessDomain.DataAccessProvider.GetPartnersImagesByIds<PartnerImage>(ids);
            var result = new List<PartnerImage>();
            foreach (var id in ids)
            {
                // Matches on partner, position and thumbnail flag together.
                var index = retriveEntities.IndexOf(image => image.PartnerId == id.Value1 && image.Position == id.Value2 && image.IsThumbnail == id.Value3);
                if (index < 0)
                {
                    result.Add(null);
                }
                else
                {
                    result.Add(retriveEntities[index]);
                    // Removing the match means a duplicate key gets the next matching image, or
                    // null when none are left.
                    retriveEntities.RemoveAt(index);
                }
            }
            return result.ToArray();
        }
    }
}
