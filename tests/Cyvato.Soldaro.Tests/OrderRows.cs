using System.Globalization;
using System.Text.Json;

namespace Cyvato.Soldaro.Tests;

/// <summary>Makes the rows of the orders and customers area through the program's routes.</summary>
public class OrderRows(ProgramFixture program, HttpClient client)
{
    public static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N")[..8];

    /// <summary>A multipart form from (key, value) pairs; a later pair replaces an earlier one of its key, null drops it.</summary>
    public static MultipartFormDataContent Form(params (string Key, object? Value)[] fields)
    {
        var form = new MultipartFormDataContent();
        foreach (var (key, value) in fields.GroupBy(f => f.Key).Select(g => g.Last()))
            if (value != null)
                form.Add(new StringContent(Convert.ToString(value, CultureInfo.InvariantCulture)!), key);
        return form;
    }

    public async Task<int> City(string? name = null)
    {
        name ??= Unique("City");
        await client.Post("/api/City/Register", new { cityName = name, isActive = true }).Data();
        return program.Read(db => db.TbCities.Single(c => c.CityName == name).CityCode);
    }

    public async Task<int> Channel()
    {
        var name = Unique("Channel");
        await client.Post("/api/Channel/Register", new { channelName = name, symbol = name[^8..], isActive = true }).Data();
        return program.Read(db => db.TbChannels.Single(c => c.ChannelName == name).ChannelCode);
    }

    public async Task<int> PaymentType()
    {
        var name = Unique("Pay");
        await client.Post("/api/PaymentType/Register", new { paymentTypeName = name, isActive = true }).Data();
        return program.Read(db => db.TbPaymentTypes.Single(c => c.PaymentTypeName == name).PaymentTypeCode);
    }

    public async Task<int> Category(bool store = false)
    {
        var name = Unique("Category");
        await client.PostAsync("/api/ServiceCategory/Register",
            Form(("ServiceCategoryName", name), ("IsItemStore", store), ("IsActive", true))).Data();
        return program.Read(db => db.TbServiceCategories.Single(c => c.ServiceCategoryName == name).ServiceCategoryCode);
    }

    public async Task<int> Service(int category, decimal price = 100, bool mostWanted = false)
    {
        var name = Unique("Service");
        await client.PostAsync("/api/Service/Register", Form(("ServiceCategoryCode", category), ("ServiceName", name),
            ("Price", price), ("TimeCount", 1), ("IsActive", true), ("IsMostWanted", mostWanted), ("ServicePublish", 1),
            ("ServicePlatForms[0].Platform", 1))).Data();
        return program.Read(db => db.TbServices.Single(c => c.ServiceName == name).ServiceCode);
    }

    public async Task<int> WorkTime(string? name = null)
    {
        name ??= Unique("Shift");
        await client.Post("/api/WorkTime/Register", new { workTime = name, sortBy = 1, isActive = true }).Data();
        return program.Read(db => db.TbWorkTimes.Single(c => c.WorkTime == name).WorkTimeCode);
    }

    public async Task<int> Team(int city, int category, int workTime, string? name = null)
    {
        name ??= Unique("Team");
        await client.Post("/api/Team/Register", new
        {
            teamName = name, cityCode = city, isActive = true, target = 5,
            teamServiceCategories = new[] { new { serviceCategoryCode = category } },
            teamWorkTimes = new[] { new { workTimeCode = workTime } },
        }).Data();
        return program.Read(db => db.TbTeams.Single(c => c.TeamName == name).TeamCode);
    }

    public async Task<int> Employee(string? name = null, int group = 3)
    {
        name ??= Unique("Employee");
        await client.Post("/api/Employee/Register", new
        {
            employeeName = name, mobile = "05" + Random.Shared.Next(10000000, 99999999), employeeType = 1,
            employeeGroup = group, isActive = true, employeeDayOff = new[] { new { weekDay = 5 } },
        }).Data();
        return program.Read(db => db.TbEmployees.Single(c => c.EmployeeName == name).EmployeeCode);
    }

    public async Task<int> TeamEmployee(int team, int employee, bool responsible = true)
    {
        await client.Post("/api/TeamEmployee/Register", new
        {
            teamCode = team, employeeCode = employee, isResponsible = responsible, dateFrom = "2024-01-01", isActive = true,
        }).Data();
        return program.Read(db => db.TbTeamEmployees.Where(c => c.TeamCode == team && c.EmployeeCode == employee).Max(c => c.TeamEmployeeCode));
    }

    public static string Mobile() => "05" + Random.Shared.Next(10000000, 99999999);

    public async Task<int> Agent(int city, string? mobile = null, string? name = null)
    {
        name ??= Unique("Client");
        mobile ??= Mobile();
        await client.PostAsync("/api/Agent/Register", Form(("AgentName", name), ("Mobile", mobile), ("CityCode", city),
            ("NumberMunicipalLicense", Random.Shared.NextInt64(1, long.MaxValue)))).Data();
        return program.Read(db => db.TbAgents.Single(c => c.AgentName == name).AgentCode);
    }

    /// <summary>A city with a team (one member) serving one category on one shift, and a service of that category.</summary>
    public async Task<Place> Place(decimal price = 100)
    {
        var city = await City();
        var category = await Category();
        var service = await Service(category, price);
        var shift = await WorkTime();
        var team = await Team(city, category, shift);
        var employee = await Employee();
        await TeamEmployee(team, employee);
        return new Place(city, category, service, shift, team, employee, await Channel(), await PaymentType());
    }

    public async Task<int> CancelReason()
    {
        var name = Unique("Cancel");
        await client.Post("/api/CancelReason/Register", new { cancelReasonName = name, isActive = true }).Data();
        return program.Read(db => db.TbCancelReasons.Single(c => c.CancelReasonName == name).CancelReasonCode);
    }

    public async Task<int> ReturnReason()
    {
        var name = Unique("Return");
        await client.Post("/api/ReturnReason/Register", new { returnReasonName = name, isActive = true }).Data();
        return program.Read(db => db.TbReturnReasons.Single(c => c.ReturnReasonName == name).ReturnReasonCode);
    }

    /// <summary>The form of a new order of the place's service (quantity 2) by its team on its shift, at one location.</summary>
    public static (string, object?)[] OrderForm(Place p, int agent, DateTime? visit, params (string, object?)[] more) =>
    [
        ("CityCode", p.City), ("ChannelCode", p.Channel), ("Notes", "null"), ("VisitDate", visit?.ToString("yyyy-MM-dd")),
        ("Agent.AgentCode", agent), ("Agent.AgentName", "Client"), ("Agent.CityCode", p.City),
        ("OrderServices[0].ServiceCode", p.Service), ("OrderServices[0].ServiceName", "Service"), ("OrderServices[0].Price", 100), ("OrderServices[0].Quantity", 2),
        ("OrderTeams[0].TeamCode", p.Team), ("OrderTeams[0].WorkTimeCode", p.Shift),
        ("OrderLocations[0].CityId", p.City), ("OrderLocations[0].Lat", "24.71"), ("OrderLocations[0].Lng", "46.67"),
        .. more,
    ];

    /// <summary>Registers an order and answers its code.</summary>
    public async Task<int> Order(Place p, int agent, DateTime? visit, params (string, object?)[] more)
    {
        var data = await client.PostAsync("/api/Order/RegisterNewOrder", Form(OrderForm(p, agent, visit, more))).Data();
        return data.GetProperty("id").GetInt32();
    }

    /// <summary>Finishes an order with an invoice of (service, unit price, quantity) lines and a 10 % discount.</summary>
    public async Task Invoice(int order, Place p, params (int Service, decimal Price, decimal Quantity)[] lines)
    {
        var fields = new List<(string, object?)> { ("OrderCode", order), ("Order.OrderCode", order), ("PaymentTypeCode", p.PaymentType),
            ("DiscountType", 2), ("DiscountAdd", 10), ("Notes", "paid") };
        for (var i = 0; i < lines.Length; i++)
            fields.AddRange([($"InvoiceService[{i}].ServiceCode", lines[i].Service), ($"InvoiceService[{i}].Price", lines[i].Price), ($"InvoiceService[{i}].Quantity", lines[i].Quantity)]);
        await client.PostAsync("/api/Invoice/SaveInvoice", Form(fields.ToArray())).Data();
    }

    public static JsonElement Item(JsonElement list, string property, object value) =>
        list.EnumerateArray().Single(e => e.GetProperty(property).ToString() == value.ToString());
}

public record Place(int City, int Category, int Service, int Shift, int Team, int Employee, int Channel, int PaymentType);
