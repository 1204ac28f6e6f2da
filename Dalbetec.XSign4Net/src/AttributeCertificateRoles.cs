/*
 * Data contracts for a serialized list of attribute certificates: each has attributes with a role
 * name and key/value data items that carry a display name, order and mandatory flag. The request
 * types list, per id, the attribute keys wanted. The DataMember names fix the serialized field
 * names independently of the property names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	[DataContract]
	public class AttributeCertificateRoles
	{
		[DataMember( Name = "attributeCertificates" )]
		public List<AttributeCertificate> AttributeCertificates { get; set; }
	}

	[DataContract]
	public class AttributeCertificate 
	{
		[DataMember( Name = "id" )]
		public string Id { get; set; }

		[DataMember( Name = "attributes" )]
		public List<Attribute> Attributes { get; set; }
	}

	[DataContract]
	public class Attribute 
	{
		[DataMember( Name = "id" )]
		public string Id { get; set; }

		[DataMember( Name = "rolename" )]
		public string RoleName { get; set; }

		[DataMember( Name = "data")]
		public List<DataItem> Data { get; set; }
	}

	[DataContract]
	public class DataItem
	{
		[DataMember( Name = "key")]
		public string Key { get; set; }

		[DataMember( Name = "value")]
		public string Value { get; set; }

		[DataMember( Name = "keydisplayname")]
		public string KeyDisplayName { get; set; }

		[DataMember( Name = "keyorder")]
		public int KeyOrder { get; set; }

		[DataMember( Name = "mandatory")]
		public bool Mandatory { get; set; }
	}

	[DataContract]
	public class RequestedAttributes
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public List<string> Keys { get; set; }

		/// <summary>
		/// DataContractSerializer does not run constructors when deserializing. This empty list
		/// therefore exists only for objects created in code, and a deserialized object whose data
		/// lacks Keys has Keys null.
		/// </summary>
		public RequestedAttributes()
		{
			Keys = new List<string>();
		}
	}

	[DataContract]
	public class AttributeCertificateRequest
	{
		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public List<RequestedAttributes> RequestedAttributes { get; set; }

		public AttributeCertificateRequest()
		{
			RequestedAttributes = new List<RequestedAttributes>();
		}
	}
}
