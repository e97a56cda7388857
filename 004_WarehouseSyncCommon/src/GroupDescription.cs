/*
 * Plain data holder for a group: its id and name, a group access level, arrays of accesses,
 * replicas, locations and services, licensing status, support information and an optional
 * initialization time. The constructor sets nothing, so Id starts as Guid.Empty and the name and
 * each array start null.
 */
using System;

namespace Warehouse.Sync.Common
{
	public class GroupDescription
	{
		private Guid id;
		private string name;
		private GroupAccessLevel access;
		private AccessDescription[] accesses;
		private ReplicaDescription[] replicas;
		private LocationDescription[] locations;
		private ServiceDescription[] services;
		private LicensingStatus licensingStatus;
		private SupportInfo supportInfo;
		/// <summary>
		/// Nullable: null means no timestamp has been set, so readers check HasValue before using
		/// Value.
		/// </summary>
		private DateTime? initializationTimestamp;
		
		public GroupDescription()
		{
		}
		
		public Guid Id
		{
			get { return id; }
			set { id = value; }
		}
		
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		
		public GroupAccessLevel Access
		{
			get { return access; }
			set { access = value; }
		}
		
		public AccessDescription[] Accesses
		{
			get { return accesses; }
			set { accesses = value; }
		}
		
		public ReplicaDescription[] Replicas
		{
			get { return replicas; }
			set { replicas = value; }
		}
		
		public LocationDescription[] Locations
		{
			get { return locations; }
			set { locations = value; }
		}
		
		public ServiceDescription[] Services
		{
			get { return services; }
			set { services = value; }
		}
		
		public LicensingStatus LicensingStatus
		{
			get { return licensingStatus; }
			set { licensingStatus = value; }
		}

		public SupportInfo SupportInfo
		{
			get { return supportInfo; }
			set { supportInfo = value; }
		}

		public DateTime? InitializationTimestamp
		{
			get { return initializationTimestamp; }
			set { initializationTimestamp = value; }
		}
	}
}
