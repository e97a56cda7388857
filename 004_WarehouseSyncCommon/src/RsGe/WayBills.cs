using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;

namespace Warehouse.Sync.Common.RsGe
{
    /// <summary>
    /// Client proxy of the rs.ge waybill service (WayBillService.asmx), SOAP 1.1 document/literal over HTTP.
    /// Every call but what_is_my_ip carries the service user and password (su, sp). List and lookup calls
    /// return XML, given to the caller as the node inside the operation's result element.
    /// </summary>
    [WebServiceBinding(Name = "WayBillsSoap", Namespace = WayBills.ServiceNamespace)]
    public class WayBills : SoapHttpClientProtocol
    {
        internal const string ServiceNamespace = "http://tempuri.org/";

        /// <summary>The waybills the service user sent, filtered; the reply is an ArrayOfWaybill element.</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_waybills", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode get_waybills(string su, string sp, string types, string buyerTin, string statuses, string carNumber, DateTime? beginDateFrom, DateTime? beginDateTo, DateTime? createdFrom, DateTime? createdTo, string driverTin, DateTime? activateDateFrom, DateTime? activateDateTo, decimal? total, string waybillNumber, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string sellerUserIds, string comment)
        {
            return GetResultNode(Invoke("get_waybills", new object[] { su, sp, types, buyerTin, statuses, carNumber, beginDateFrom, beginDateTo, createdFrom, createdTo, driverTin, activateDateFrom, activateDateTo, total, waybillNumber, deliveryDateFrom, deliveryDateTo, sellerUserIds, comment })[0]);
        }

        /// <summary>The waybills the service user received, filtered; the reply is an ArrayOfWaybill element.</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_buyer_waybills", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode get_buyer_waybills(string su, string sp, string types, string buyerTin, string statuses, string carNumber, DateTime? beginDateFrom, DateTime? beginDateTo, DateTime? createdFrom, DateTime? createdTo, string driverTin, DateTime? activateDateFrom, DateTime? activateDateTo, decimal? total, string waybillNumber, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string sellerUserIds, string comment)
        {
            return GetResultNode(Invoke("get_buyer_waybills", new object[] { su, sp, types, buyerTin, statuses, carNumber, beginDateFrom, beginDateTo, createdFrom, createdTo, driverTin, activateDateFrom, activateDateTo, total, waybillNumber, deliveryDateFrom, deliveryDateTo, sellerUserIds, comment })[0]);
        }

        /// <summary>One waybill by its id; the reply is a Waybill element.</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_waybill", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode get_waybill(string su, string sp, int waybillId)
        {
            return GetResultNode(Invoke("get_waybill", new object[] { su, sp, waybillId })[0]);
        }

        /// <summary>One waybill by its number; the reply is a Waybill element.</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_waybill_by_number", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode get_waybill_by_number(string su, string sp, string waybillNumber)
        {
            return GetResultNode(Invoke("get_waybill_by_number", new object[] { su, sp, waybillNumber })[0]);
        }

        /// <summary>The waybill types (waybill_list of waybill with ID and name).</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_waybill_types", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode get_waybill_types(string su, string sp)
        {
            return GetResultNode(Invoke("get_waybill_types", new object[] { su, sp })[0]);
        }

        /// <summary>The transport types (transportation_list of transportation with ID and name).</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_trans_types", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode get_trans_types(string su, string sp)
        {
            return GetResultNode(Invoke("get_trans_types", new object[] { su, sp })[0]);
        }

        /// <summary>The units (unit_list of unit with ID and name).</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_waybill_units", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode get_waybill_units(string su, string sp)
        {
            return GetResultNode(Invoke("get_waybill_units", new object[] { su, sp })[0]);
        }

        /// <summary>The error codes (error_list of error with ID and error_en).</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_error_codes", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode get_error_codes(string su, string sp)
        {
            return GetResultNode(Invoke("get_error_codes", new object[] { su, sp })[0]);
        }

        /// <summary>Saves a Waybill element; the reply carries a STATUS element, 0 meaning success.</summary>
        [SoapDocumentMethod(ServiceNamespace + "save_waybill", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode save_waybill(string su, string sp, XmlNode waybill)
        {
            return GetResultNode(Invoke("save_waybill", new object[] { su, sp, waybill })[0]);
        }

        /// <summary>Checks the service user; on success gives its user id and the seller's (payer's) id.</summary>
        [SoapDocumentMethod(ServiceNamespace + "chek_service_user", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool chek_service_user(string su, string sp, out int userId, out int sellerId)
        {
            object[] results = Invoke("chek_service_user", new object[] { su, sp });
            userId = (int)results[1];
            sellerId = (int)results[2];
            return (bool)results[0];
        }

        /// <summary>The registered name of a taxpayer id.</summary>
        [SoapDocumentMethod(ServiceNamespace + "get_name_from_tin", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string get_name_from_tin(string su, string sp, string tin)
        {
            return (string)Invoke("get_name_from_tin", new object[] { su, sp, tin })[0];
        }

        /// <summary>The caller's public IP address as the service sees it.</summary>
        [SoapDocumentMethod(ServiceNamespace + "what_is_my_ip", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string what_is_my_ip()
        {
            return (string)Invoke("what_is_my_ip", new object[0])[0];
        }

        /// <summary>
        /// The XML the service returned: the first element inside the result element.
        /// </summary>
        private static XmlNode GetResultNode(object result)
        {
            XmlNode node = result as XmlNode;
            if (node == null)
                return null;

            if (node.NodeType == XmlNodeType.Element && node.LocalName.EndsWith("Result", StringComparison.Ordinal))
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element)
                        return child;
                }
            }

            return node;
        }
    }
}
