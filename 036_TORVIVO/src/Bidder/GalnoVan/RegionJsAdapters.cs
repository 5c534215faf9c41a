namespace TORVIVO.Bidder.GalnoVan
{
    /// <summary>business.issuance of this region: the common issuance bridge (041), no region-specific calls.</summary>
    public class RegionJsIssuanceAdapter : TORVIVO.ComnBidderV5.JsIssuanceAdapter
    {
    }

    /// <summary>business.template.extension of this region: no region-specific template calls.</summary>
    public class JsRegionTemplateExtensionAdapter : TORVIVO.ComnBidderV5.JsTemplateExtensionAdapter
    {
    }
}
