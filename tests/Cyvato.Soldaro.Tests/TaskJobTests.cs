/*
 * Drives the running program through its HTTP routes, its Hangfire job storage and its SignalR
 * hubs to check recurring job schedules, the tasks and notifications a job run produces, and hub
 * message delivery. Cron reads a recurring job straight from Hangfire storage, so each route call
 * can be checked against what Hangfire actually holds. Hub opens a connection on the in-process
 * server using the bearer token of a client that is already signed in. Listen builds on Hub for
 * one employee and pushes every ReceiveNotification into an unbounded channel. Within waits on
 * such a channel with a timeout, so a message that arrives before the test reads it is kept rather
 * than lost.
 */
using System.Net;
using System.Threading.Channels;
using Hangfire;
using Hangfire.Storage;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Cyvato.Soldaro.Core.Enums;
using Cyvato.Soldaro.Infrastructure.Data;
using Xunit;
using static Cyvato.Soldaro.Tests.TaskRows;

namespace Cyvato.Soldaro.Tests;

/// <summary>Scheduled jobs (Hangfire), notifications and the SignalR hubs.</summary>
[Collection("program")]
public class TaskJobTests(ProgramFixture program)
{
    /// <summary>
    /// Returns the cron of the recurring job whose Id equals the job name, or null when storage
    /// holds no such job, which is how the tests see a removed entry.
    /// </summary>
    private string? Cron(string jobName)
    {
        // The storage connection is disposed as soon as the lookup is done.
        using var connection = program.Services.GetRequiredService<JobStorage>().GetConnection();
        return connection.GetRecurringJobs().SingleOrDefault(j => j.Id == jobName)?.Cron;
    }

    /// <summary>A hub connection over the in-process server, signed in with the client's token.</summary>
    private async Task<HubConnection> Hub(HttpClient client, string path)
    {
        // Reuses the bearer token from the client's Authorization header, so the client must
        // already carry one or the null-forgiving access throws.
        var token = client.DefaultRequestHeaders.Authorization!.Parameter;
        var hub = new HubConnectionBuilder().WithUrl(new Uri(program.Server.BaseAddress, path), o =>
        {
            // Every request goes through the test server's handler, so no real network is used.
            o.HttpMessageHandlerFactory = _ => program.Server.CreateHandler();
            // Long polling is plain HTTP and so stays on that handler.
            o.Transports = HttpTransportType.LongPolling;
            o.AccessTokenProvider = () => Task.FromResult(token);
        }).Build();
        // The connection is started before it is returned, so callers can invoke or register
        // handlers straight away.
        await hub.StartAsync();
        return hub;
    }

    /// <summary>An employee's notification hub connection; the hub's own calls send no arguments.</summary>
    private async Task<(HubConnection, Channel<string>)> Listen(int employee, bool bare = false)
    {
        // Signs in a fresh user of type Other linked to the employee, so the hub knows which
        // employee this connection belongs to.
        var hub = await Hub(await program.ClientAs(Unique("staff"), "tasklist.view", new { type = "Other", employeeId = employee }), "notificationHub");
        // An unbounded channel buffers every notification, so ones that arrive before the test
        // awaits them are not dropped.
        var received = Channel.CreateUnbounded<string>();
        // In bare mode the handler takes no arguments and writes an empty string, matching hub
        // calls that send nothing; otherwise the second argument, the description, is written.
        if (bare) hub.On("ReceiveNotification", () => received.Writer.TryWrite(""));
        else hub.On<string, string>("ReceiveNotification", (_, description) => received.Writer.TryWrite(description));
        return (hub, received);
    }

    /// <summary>
    /// Reads the next item or throws OperationCanceledException after the given number of seconds,
    /// which fails the test instead of hanging.
    /// </summary>
    private static async Task<T> Within<T>(Channel<T> channel, int seconds = 10)
    {
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(seconds));
        return await channel.Reader.ReadAsync(timeout.Token);
    }

    /// <summary>
    /// Builds a schedule body: eventSchedule is 5 when no shift is given and 1 when one is, and
    /// selectedDays defaults to an empty array.
    /// </summary>
    private static object Schedule(string jobName, int jobType, int? shift = null, int[]? days = null, int? id = null, string time = "08:30:00") => new
    {
        id, jobName, runAtSpecificTime = time, jobType, eventSchedule = shift == null ? 5 : 1, shiftID = shift, moduleType = 1, selectedDays = days ?? [],
    };

    [Fact]
    public async Task Job_schedules_keep_their_hangfire_entry_in_step()
    {
        // A signed-in task manager, so the schedule routes accept the calls.
        var client = await Manager(program);
        var name = Unique("review");
        await client.Post("/api/JobSchedule/register", Schedule(name, 1)).Data();
        // The id is read from the database by the unique job name, which must match exactly one
        // row.
        var id = program.Read(db => db.JobSchedules.Single(j => j.JobName == name).Id);
        // The time is shifted one hour forward into the cron.
        Assert.Equal("30 9 * * *", Cron(name));
        // The list is filtered by the unique name, so the first item is the schedule just made.
        var listed = await client.Post("/api/JobSchedule", new { pageNumber = 1, pageSize = 10, filterValue = name }).Data();
        Assert.Equal(("Daily", "reviewJob"), (listed[0].GetProperty("jobTypeName").GetString(), listed[0].GetProperty("eventScheduleName").GetString()));
        Assert.Equal(name, (await client.GetAsync($"/api/JobSchedule/{id}").Data()).GetProperty("jobName").GetString());

        // jobType 3 with days 1 and 3 puts those days in the cron's day-of-week field while the
        // hour keeps the same shift.
        await client.Post($"/api/JobSchedule/Edit/{id}", Schedule(name, 3, days: [1, 3], id: id)).Data();
        Assert.Equal("30 9 * * 1,3", Cron(name));
        // Deactivating removes the entry, activating puts it back.
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"/api/JobSchedule/{id}/toggleActivate", null)).StatusCode);
        Assert.Null(Cron(name));
        // UpdateActive is a second route that switches the schedule back on and restores the same
        // cron.
        await client.GetAsync($"/api/JobSchedule/UpdateActive/{id}").Data();
        Assert.Equal("30 9 * * 1,3", Cron(name));

        // A body without runAtSpecificTime is rejected with BadRequest.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.Post("/api/JobSchedule/register", new { jobName = Unique("no-time"), jobType = 1, selectedDays = Array.Empty<int>() })).StatusCode);
        // A client without a token is refused before any schedule is stored.
        Assert.Equal(HttpStatusCode.Unauthorized, (await program.CreateClient().Post("/api/JobSchedule/register", Schedule(Unique("anonymous"), 1))).StatusCode);

        await client.DeleteAsync($"/api/JobSchedule/{id}").Data();
        // Delete keeps the row and sets IsDeleted, while the Hangfire entry is removed.
        Assert.True(Cron(name) == null && program.Read(db => db.JobSchedules.Single(j => j.Id == id).IsDeleted));
        var hourly = Unique("hourly");
        await client.Post("/api/JobSchedule/register", Schedule(hourly, 2)).Data();
        // jobType 2 runs every hour at the given minute, so only the minute field is set.
        Assert.Equal("30 * * * *", Cron(hourly));
        // 23:30 shifted one hour forward wraps past midnight.
        var late = Unique("late");
        await client.Post("/api/JobSchedule/register", Schedule(late, 1, time: "23:30:00")).Data();
        Assert.Equal("30 0 * * *", Cron(late));
        // DeleteRange takes a plain array of schedule ids read from the database.
        await client.Post("/api/JobSchedule/DeleteRange", program.Read(db => db.JobSchedules.Where(j => j.JobName == hourly || j.JobName == late).Select(j => j.Id).ToArray())).Data();
        Assert.Null(Cron(hourly));
    }

    [Fact]
    public async Task A_triggered_shift_job_gives_each_shift_user_a_daily_task_and_tells_them()
    {
        // The shift job gives a task to the employee in the shift named in the schedule, then
        // notifies that employee.
        var client = await Manager(program);
        var rows = new TaskRows(program, client);
        var name = Unique("Pilot");
        var employee = await rows.Employee(name);
        var jobName = Unique("shift-tasks");
        await client.Post("/api/JobSchedule/register", Schedule(jobName, 1, await rows.Shift(Unique("Day"), [employee]))).Data();
        // Listening starts before the trigger, so the notification the run sends cannot be missed.
        var (hub, received) = await Listen(employee);
        await using var close = hub;

        // Hangfire runs the stored recurring job as it would at its time.
        program.Services.GetRequiredService<IRecurringJobManager>().Trigger(jobName);
        // The subject is a fixed prefix followed by the employee's name, which is also what the
        // notification carries as its description.
        var subject = "المهام اليومية - " + name;
        // A 60 second wait, since the Hangfire run happens on a background worker.
        Assert.Equal(subject, await Within(received, 60));
        // Single also proves the first run made exactly one task with that subject.
        Assert.Equal(employee, program.Read(db => db.TaskMasterAssignees.Single(a => a.TaskMaster.Subject == subject).UserId));
        // The route runs the same work at once.
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"/api/JobSchedule/ExecuteJob/{jobName}")).StatusCode);
        // Each run makes its own task, so after the trigger and the route call there are two with
        // the same subject.
        Assert.Equal(2, program.Read(db => db.TaskMasters.Count(t => t.Subject == subject)));
        // The runs' closing audits read back as closes, not as starts.
        using var scope = program.Services.CreateScope();
        // A separate scope gives a fresh context over the audit table.
        var closes = scope.ServiceProvider.GetRequiredService<AppHelperContext>().Audits
            .Where(a => a.Message == $"finally for '{jobName}' finally").Select(a => a.Type).ToList();
        // At least one closing audit was written for the job.
        Assert.NotEmpty(closes);
        Assert.DoesNotContain(AuditType.appStart, closes);
    }

    [Fact]
    public async Task Slot_tasks_list_answers_with_its_count()
    {
        // No token is sent, so the route answers anonymous calls.
        var answer = await program.CreateClient().GetAsync("/api/Job").Json();
        // totalItems equals the length of the returned data array.
        Assert.Equal(answer.GetProperty("data").GetArrayLength(), answer.GetProperty("totalItems").GetInt32());
    }

    [Fact]
    public async Task Notifications_reach_the_employee_and_are_marked_read()
    {
        var client = await Manager(program);
        var rows = new TaskRows(program, client);
        var employee = await rows.Employee(Unique("Rami"));
        // The employee's own signed-in client, used for the reading and mark-read routes.
        var user = await program.ClientAs(Unique("rami"), "tasklist.view", new { type = "Other", employeeId = employee });
        // A second connection for the same employee, which receives the pushes.
        var (hub, received) = await Listen(employee);
        await using var close = hub;

        var (first, second) = (Unique("Inspect"), Unique("Repair"));
        await rows.Task(first, employee);
        await rows.Task(second, employee);
        // Each new task pushes a notification whose description is the subject, and both arrive in
        // creation order.
        Assert.Equal((first, second), (await Within(received), await Within(received)));
        var mine = await user.GetAsync("/api/Notification/GetUserNotifications").Data();
        // The user's list holds both under taskManual, newest first.
        Assert.Equal(new[] { second, first }, mine.GetProperty("taskManual").EnumerateArray().Select(n => n.GetProperty("description").GetString()));

        // The notification is found by description, which equals the unique subject.
        var id = program.Read(db => db.Notifications.Single(n => n.Description == first).Id);
        Assert.Equal(HttpStatusCode.OK, (await user.PutAsync($"/api/Notification/MarkAsRead/{id}", null)).StatusCode);
        // Marking as read sets DateView.
        Assert.True(program.Read(db => db.Notifications.Single(n => n.Id == id).DateView != null));
        // The read notification drops out of the user's list, leaving only the second.
        Assert.Single((await user.GetAsync("/api/Notification/GetUserNotifications").Data()).GetProperty("taskManual").EnumerateArray());
        // Without a token MarkAsReadAll is refused.
        Assert.Equal(HttpStatusCode.Unauthorized, (await program.CreateClient().PutAsync("/api/Notification/MarkAsReadAll", null)).StatusCode);
        await user.PutAsync("/api/Notification/MarkAsReadAll", null);
        // After MarkAsReadAll no notification of this employee is unread.
        Assert.False(program.Read(db => db.Notifications.Any(n => n.EmployeeId == employee && !n.IsRead)));

        var title = program.Read(db => db.Notifications.Single(n => n.Id == id).Title);
        // The second notification also matches the first one's title and, sorted descending, comes
        // first on the page.
        var page = await client.Post("/api/Notification", new { pageNumber = 1, pageSize = 5, filterValue = title, filterType = "Id", sortType = "desc" }).Data();
        Assert.Equal(second, page[0].GetProperty("description").GetString());
    }

    [Fact]
    public async Task Hub_calls_reach_the_named_employees_and_everyone()
    {
        var client = await Manager(program);
        var rows = new TaskRows(program, client);
        var (a, b) = (await rows.Employee(Unique("Sami")), await rows.Employee(Unique("Tala")));
        // Bare listeners, because these hub methods send ReceiveNotification with no arguments.
        var (hubA, toA) = await Listen(a, bare: true);
        var (hubB, toB) = await Listen(b, bare: true);
        await using var closeA = hubA;
        await using var closeB = hubB;
        var all = Channel.CreateUnbounded<string>();
        // NotifyAll is checked through B's connection, which raises ChangeTeamStatus.
        hubB.On("ChangeTeamStatus", () => all.Writer.TryWrite("all"));

        // The target list holds employee ids as strings.
        await hubA.InvokeAsync("SendNotificationByEmployee", new List<string> { b.ToString() });
        await Within(toB);
        // SendNotificationByUser takes a single employee id as a string.
        await hubB.InvokeAsync("SendNotificationByUser", a.ToString());
        await Within(toA);
        await hubA.InvokeAsync("NotifyAll");
        await Within(all);
        // Neither channel holds a further notification, so each targeted call reached only its
        // target and NotifyAll sent none.
        Assert.False(toA.Reader.TryRead(out _) || toB.Reader.TryRead(out _));

        // The order tracker passes a team's location on to every listener.
        await using var tracker = await Hub(client, "orderTrackerHub");
        // Two connections from the same manager: one sends the location, the other listens for it.
        await using var watcher = await Hub(client, "orderTrackerHub");
        var seen = Channel.CreateUnbounded<(int, int, double, double)>();
        // The handler unpacks order code, team code, latitude and longitude into a tuple.
        watcher.On<int, int, double, double>("ReceiveLocation", (order, team, lat, lng) => seen.Writer.TryWrite((order, team, lat, lng)));
        // The payload holds a single order code, so the watcher receives exactly one
        // ReceiveLocation carrying that order.
        await tracker.SendAsync("SendLocationData", new { orderCodes = new[] { 77 }, teamCode = 5, latitude = 24.7, longitude = 46.6 });
        Assert.Equal((77, 5, 24.7, 46.6), await Within(seen));
    }
}
