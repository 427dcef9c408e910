using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace VellaNex.WebServiceUpdate
{
	/// <summary>
	/// The client proxy of the update web service (SOAP).
	/// </summary>
	[WebServiceBinding(Name = "ServiceSoftwareUpdaterSoap", Namespace = ServiceSoftwareUpdater.Namespace)]
	public class ServiceSoftwareUpdater : SoapHttpClientProtocol
	{
		public const string Namespace = "http://tempuri.org/";

		/// <summary>
		/// The service's parameters, such as the interval between checks.
		/// </summary>
		[SoapDocumentMethod(Namespace + "GetServiceParams", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public CServiceParams GetServiceParams()
		{
			return (CServiceParams)Invoke("GetServiceParams", new object[0])[0];
		}

		/// <summary>
		/// The upgrade codes of all products the service offers updates for.
		/// </summary>
		[SoapDocumentMethod(Namespace + "GetAllUpgradeCodes", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string[] GetAllUpgradeCodes()
		{
			return (string[])Invoke("GetAllUpgradeCodes", new object[0])[0];
		}

		/// <summary>
		/// The update recommended for the product installed in the given version with the given
		/// patches applied.
		/// </summary>
		[SoapDocumentMethod(Namespace + "FindUpdates", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public CUpdateDesc FindUpdates(string strUpgradeCode, string strVersion, string[] arrPatchCodes)
		{
			return (CUpdateDesc)Invoke("FindUpdates", new object[] { strUpgradeCode, strVersion, arrPatchCodes })[0];
		}
	}

	public class CServiceParams
	{
		public int m_iConnectionIntervalInMinutes;
	}

	/// <summary>
	/// The service's answer for one product.
	/// </summary>
	public class CUpdateDesc
	{
		public bool IsUpdateRecommended { get; set; }
		public string TargetVersion { get; set; }
		public string UpdateID { get; set; }
		public string UpdateUrl { get; set; }
		public bool IsPaid { get; set; }
		public string BuyUrl { get; set; }
		public string Description { get; set; }
	}
}
