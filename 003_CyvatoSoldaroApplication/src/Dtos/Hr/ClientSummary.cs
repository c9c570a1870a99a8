namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// A client location as the sales screens show it, with its area and district names in the
    /// user's language.
    /// </summary>
    public class ClientLocationDto
    {
        public int Id { get; set; }
        public string? Lng { get; set; }
        public string? Lat { get; set; }
        public string? AreaName { get; set; }
        public string? PostalCode { get; set; }
        public string? DistrictName { get; set; }
        public string? BuildingNumber { get; set; }
        public string? StreetName { get; set; }
        public int? Area { get; set; }
    }

    /// <summary>
    /// A client's name, balance and locations; LocationId is its first location (0 for none).
    /// </summary>
    public class ClientSummary
    {
        public int Id { get; set; }
        public string Name { get; set; } = null!;
        public decimal Balance { get; set; }
        public int LocationId { get; set; }
        public List<ClientLocationDto> Location { get; set; } = new();
    }

    /// <summary>
    /// The check of a client's required fields: IsValid, the missing field keys and the client.
    /// </summary>
    public class FieldValidationError
    {
        public bool IsValid { get; set; }
        public object? Client { get; set; }
        public List<string> Errors { get; set; } = new();
    }

    /// <summary>
    /// The look-up lists of the company client form.
    /// </summary>
    public class ClientInfoDto
    {
        public object? ClientOrganizationTypes { get; set; }
        public object? Cities { get; set; }
        public object? Regions { get; set; }
        public object? CustomerActivities { get; set; }
        public object? PriceList { get; set; }
    }

    /// <summary>
    /// A client's profile with its documents; Precentage scores how complete it is (0 to 100).
    /// </summary>
    public class ClientProfileDto
    {
        public int Id { get; set; }
        public string? Name { get; set; }
        public string? Mobile { get; set; }
        public string? PriceListName { get; set; }
        public string? SalesPersonName { get; set; }
        public int? CreditLimit { get; set; }
        public string? Lng { get; set; }
        public string? Lat { get; set; }
        public string? ExternalPhotoPath { get; set; }
        public string? CommercialRegisterPath { get; set; }
        public string? MunicipalLicensePath { get; set; }
        public string? NationalAddressProofPath { get; set; }
        public string? VATCertificatePath { get; set; }
        public string? CustomerSizeName { get; set; }
        public int Precentage { get; set; }
    }
}
