using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Microsoft.EntityFrameworkCore;
using Xunit;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;

namespace Cyvato.Soldaro.Tests;

/// <summary>Tasks, their steps, tickets, shifts, holidays, settings and notifications.</summary>
[Collection("program")]
public class TaskTests(ProgramFixture program)
{
    internal static string Unique(string name) => name + "-" + Guid.NewGuid().ToString("N")[..8];

    /// <summary>An employee made through the Employee routes; returns its code.</summary>
    internal static async Task<int> Employee(ProgramFixture program, HttpClient client, string name)
    {
        await client.Post("/api/Employee/Register", new { employeeName = name, isActive = true, employeeType = 1 }).Data();
        return program.Read(db => db.TbEmployees.Single(e => e.EmployeeName == name).EmployeeCode);
    }

    /// <summary>A task registered through the route, assigned to one employee and followed by others.</summary>
    internal static Task<int> NewTask(ProgramFixture program, HttpClient client, string subject, int assignee, params int[] followers) =>
        NewTask(program, client, subject, DateTime.Today, assignee, followers);

    internal static async Task<int> NewTask(ProgramFixture program, HttpClient client, string subject, DateTime start, int assignee, params int[] followers)
    {
        await client.Post("/api/Task/register", new
        {
            subject, note = "note", dateStart = start, dateEnd = start.AddDays(2),
            priority = 3, status = 1, taskType = 1,
            taskMasterAssignees = new[] { new { userId = assignee } },
            taskMasterFollowers = followers.Select(f => new { userId = f }),
        }).Data();
        return program.Read(db => db.TaskMasters.Single(t => t.Subject == subject).Id);
    }

    private static object TaskBody(int id, string subject, int assignee, params int[] followers) => new
    {
        id, subject, note = "edited", dateStart = DateTime.Today, dateEnd = DateTime.Today.AddDays(3),
        priority = 4, status = 2, taskType = 1,
        taskMasterAssignees = new[] { new { userId = assignee } },
        taskMasterFollowers = followers.Select(f => new { userId = f }),
    };

    /// <summary>A task manager: the admin holds tasklist.viewByCreate/viewByAssign too, which narrow the lists.</summary>
    internal static Task<HttpClient> Manager(ProgramFixture program) => program.ClientAs("task-manager", "tasklist.view");

    private int Notifications(int employee, string description) =>
        program.Read(db => db.Notifications.Count(n => n.EmployeeId == employee && n.Description == description));

    [Fact]
    public async Task Task_register_list_edit_reassign_and_delete()
    {
        var client = await Manager(program);
        var (a, b, c) = (await Employee(program, client, Unique("Ali")), await Employee(program, client, Unique("Badr")), await Employee(program, client, Unique("Camil")));
        var subject = Unique("Fix pump");
        var id = await NewTask(program, client, subject, a, b);
        Assert.Equal(1, Notifications(a, subject));
        Assert.Equal(1, Notifications(b, subject));

        var page = await client.Post("/api/Task", new { pageNumber = 1, pageSize = 10, subject }).Json();
        Assert.Equal(1, page.GetProperty("totalItems").GetInt32());
        var byId = await client.GetAsync($"/api/Task/{id}").Data();
        Assert.Equal(subject, byId.GetProperty("subject").GetString());
        Assert.Equal(a, byId.GetProperty("taskMasterAssignees")[0].GetProperty("userId").GetInt32());
        Assert.Single((await client.GetAsync($"/api/Task/GetByAssigneeId/{a}/1").Data()).EnumerateArray());

        // A new assignee notifies the old followers and the old assignee.
        await client.Post($"/api/Task/Edit/{id}", TaskBody(id, subject, c, b)).Data();
        var saved = program.Read(db => db.TaskMasters.Include(t => t.TaskMasterAssignees).Single(t => t.Id == id));
        Assert.Equal(("edited", Priority.urgent, c), (saved.Note, saved.Priority, saved.TaskMasterAssignees.Single().UserId));
        Assert.Equal(2, Notifications(a, subject));

        await client.Post("/api/Task/ReAssignTask", TaskBody(id, subject, a, b, c)).Data();
        Assert.Equal(a, program.Read(db => db.TaskMasterAssignees.Single(t => t.TaskMasterId == id).UserId));
        Assert.Equal(2, program.Read(db => db.TaskMasterFollowers.Count(t => t.TaskMasterId == id)));

        await client.Post("/api/Task/UpdatePriority", new { id, priority = 1 }).Data();
        await client.Post("/api/Task/UpdateStatus", new { id, status = 5 }).Data();
        Assert.Equal((Priority.low, Status.complete), program.Read(db => db.TaskMasters.Where(t => t.Id == id).Select(t => new { t.Priority, t.Status }).AsEnumerable().Select(t => (t.Priority, t.Status)).Single()));

        Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"/api/Task/DeleteTask/{id}")).StatusCode);
        Assert.True(program.Read(db => db.TaskMasters.Single(t => t.Id == id).IsDeleted));
        Assert.Equal(0, (await client.Post("/api/Task", new { pageNumber = 1, pageSize = 10, subject }).Json()).GetProperty("totalItems").GetInt32());
        var gone = await NewTask(program, client, Unique("Scrap"), a, b);
        await client.Post("/api/Task/DeleteRange", new[] { gone }).Data();
        Assert.False(program.Read(db => db.TaskMasters.Any(t => t.Id == gone)));
    }

    [Fact]
    public async Task Task_steps_move_the_task_status_and_keep_a_track()
    {
        var client = await Manager(program);
        var employee = await Employee(program, client, Unique("Dana"));
        var id = await NewTask(program, client, Unique("Visit round"), employee);
        foreach (var name in new[] { "first", "second", "third" })
            await client.Post("/api/Task/AddUpdateDetailTask", new { taskMasterId = id, name, taskStatus = 1 }).Data();
        var steps = program.Read(db => db.TaskDetails.Where(d => d.TaskMasterId == id).OrderBy(d => d.Sort).Select(d => new { d.Id, d.Sort, d.TaskStatus }).ToList());
        Assert.Equal(new[] { 1, 2, 3 }, steps.Select(s => s.Sort));
        Assert.All(steps, s => Assert.Equal(TaskStatus.inProgress, s.TaskStatus));

        // Moving the third step to the first place shifts the others down.
        await client.Post("/api/Task/UpdateTaskDetailsOrder", new { taskMasterId = id, oldTaskDetailId = steps[2].Id, nextTaskDetailId = steps[0].Id }).Data();
        Assert.Equal(new[] { steps[2].Id, steps[0].Id, steps[1].Id }, program.Read(db => db.TaskDetails.Where(d => d.TaskMasterId == id).OrderBy(d => d.Sort).Select(d => d.Id).ToList()));

        // Starting a step records a track and puts the task in progress.
        await client.Post("/api/Task/ChangeTaskStatus", new { id = steps[0].Id, taskStatus = 2 }).Data();
        Assert.Equal(Status.inProgress, program.Read(db => db.TaskMasters.Single(t => t.Id == id).Status));
        var track = await client.GetAsync($"/api/Task/GetTaskTrack/{id}").Data();
        Assert.Single(track.GetProperty("taskDetails").EnumerateArray().Single(d => d.GetProperty("id").GetInt32() == steps[0].Id).GetProperty("taskTracks").EnumerateArray());

        // Finishing a step needs a live order.
        var refused = await client.Post("/api/Task/ChangeTaskStatus", new { id = steps[0].Id, taskStatus = 4, orderId = 999999 }).Json();
        Assert.False(refused.GetProperty("success").GetBoolean());
        Assert.False((await client.Post("/api/Task/ChangeTaskStatus", new { id = 999999, taskStatus = 2 }).Json()).GetProperty("success").GetBoolean());

        // The toggle finishes a step and opens it again; editing a step renames it.
        await client.GetAsync($"/api/Task/GetCompleteToggleTaskDetail/{steps[1].Id}").Data();
        Assert.Equal(TaskStatus.finished, program.Read(db => db.TaskDetails.Single(d => d.Id == steps[1].Id).TaskStatus));
        await client.Post("/api/Task/AddUpdateDetailTask", new { id = steps[1].Id, taskMasterId = id, name = "renamed", taskStatus = 2 }).Data();
        var list = await client.Post("/api/Task/GetDetailList", new { taskMasterId = id, name = "renamed" }).Data();
        Assert.Equal(steps[1].Id, list.EnumerateArray().Single().GetProperty("id").GetInt32());
        Assert.Equal(id, (await client.GetAsync($"/api/Task/GetDetailById/{steps[1].Id}").Data()).GetProperty("taskMasterId").GetInt32());
        var detail = await client.GetAsync($"/api/Task/GetTaskDetail/{id}").Data();
        Assert.Equal(3, detail.GetProperty("totalTask").GetInt32());

        Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"/api/Task/DeleteTaskDetail/{steps[2].Id}")).StatusCode);
        Assert.Equal(2, (await client.GetAsync($"/api/Task/{id}").Data()).GetProperty("taskDetails").GetArrayLength());
    }

    [Fact]
    public async Task Followers_are_added_and_removed()
    {
        var client = await Manager(program);
        var (a, b) = (await Employee(program, client, Unique("Eman")), await Employee(program, client, Unique("Fadi")));
        var id = await NewTask(program, client, Unique("Follow"), a);
        await client.Post("/api/Task/AddTaskFollower", new[] { new { taskMasterId = id, userId = b } }).Data();
        Assert.Equal(b, program.Read(db => db.TaskMasterFollowers.Single(f => f.TaskMasterId == id).UserId));
        await client.Post("/api/Task/RemoveTaskFollower", new { taskMasterId = id, employeeId = b }).Data();
        Assert.False(program.Read(db => db.TaskMasterFollowers.Any(f => f.TaskMasterId == id)));
        Assert.False((await client.Post("/api/Task/RemoveTaskFollower", new { taskMasterId = id, employeeId = b }).Json()).GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Support_ticket_with_attachments_and_threaded_comments()
    {
        var client = await Manager(program);
        var employee = await Employee(program, client, Unique("Ghada"));
        var subject = Unique("Printer");
        using var form = new MultipartFormDataContent
        {
            { new StringContent(subject), "subject" }, { new StringContent("jammed"), "note" }, { new StringContent("x"), "response" },
            { new StringContent(DateTime.Today.ToString("s")), "dateStart" }, { new StringContent("3"), "priority" }, { new StringContent("1"), "status" },
            { new StringContent(employee.ToString()), "taskMasterAssignees[0].userId" }, { new StringContent("0"), "attachments[0].id" },
            { new ByteArrayContent("png"u8.ToArray()), "attachments[0].attachment", "shot.png" },
        };
        await client.PostAsync("/api/Task/registerTicketSupport", form).Data();
        var ticket = program.Read(db => db.TaskMasters.Include(t => t.TaskAttachments).OrderBy(t => t.Id).Last());
        Assert.Equal(subject, ticket.Subject);
        Assert.Equal(TaskType.ticketSupport, ticket.TaskType);
        Assert.Equal("shot.png", ticket.TaskAttachments.Single().Name);
        Assert.Equal(1, Notifications(employee, subject));

        await client.Post("/api/Task/AddComment", new { taskMasterId = ticket.Id, content = "first" }).Data();
        var parent = program.Read(db => db.TicketComments.Single(c => c.TaskMasterId == ticket.Id).Id);
        await client.Post("/api/Task/AddComment", new { taskMasterId = ticket.Id, content = "reply", parentCommentId = parent }).Data();
        var read = await client.GetAsync($"/api/Task/GetTicketById/{ticket.Id}").Data();
        var comment = read.GetProperty("comments").EnumerateArray().Single();
        Assert.Equal("reply", comment.GetProperty("replies")[0].GetProperty("content").GetString());

        // Handing the ticket to someone else tells the old assignee.
        var other = await Employee(program, client, Unique("Hadi"));
        using var edit = new MultipartFormDataContent
        {
            { new StringContent(ticket.Id.ToString()), "id" }, { new StringContent(subject), "subject" }, { new StringContent("fixed"), "note" },
            { new StringContent("done"), "response" }, { new StringContent(DateTime.Today.ToString("s")), "dateStart" }, { new StringContent("3"), "priority" },
            { new StringContent("5"), "status" }, { new StringContent(other.ToString()), "taskMasterAssignees[0].userId" },
        };
        await client.PostAsync($"/api/Task/EditTiket/{ticket.Id}", edit).Data();
        Assert.Equal(("done", other), program.Read(db => db.TaskMasters.Where(t => t.Id == ticket.Id).Select(t => new { t.Response, t.TaskMasterAssignees.Single().UserId }).AsEnumerable().Select(t => (t.Response, t.UserId)).Single()));
        Assert.Equal(2, Notifications(employee, subject));

        using var more = new MultipartFormDataContent { { new StringContent(ticket.Id.ToString()), "taskId" }, { new ByteArrayContent("pdf"u8.ToArray()), "file", "log.pdf" } };
        await client.PostAsync("/api/Task/AddAttachment", more).Data();
        var path = program.Read(db => db.TaskAttachments.Single(a => a.TaskMasterId == ticket.Id && a.Name == "log.pdf").Path);
        await client.DeleteAsync($"/api/Task/DeleteAttachmentByPath/{Uri.EscapeDataString(path)}").Data();
        Assert.False(program.Read(db => db.TaskAttachments.Any(a => a.Path == path)));
    }

    [Fact]
    public async Task Task_reports_count_steps_per_employee_and_status()
    {
        var client = await Manager(program);
        var employee = await Employee(program, client, Unique("Hala"));
        var id = await NewTask(program, client, Unique("Report"), employee);
        await client.Post("/api/Task/AddUpdateDetailTask", new { taskMasterId = id, name = "one", taskStatus = 2 }).Data();
        await client.Post("/api/Task/AddUpdateDetailTask", new { taskMasterId = id, name = "two", taskStatus = 2 }).Data();
        var step = program.Read(db => db.TaskDetails.First(d => d.TaskMasterId == id).Id);
        await client.GetAsync($"/api/Task/GetCompleteToggleTaskDetail/{step}").Data();
        var range = new { dateFrom = DateTime.Today.AddDays(-1), dateTo = DateTime.Today.AddDays(5), taskType = 1, userId = employee, pageNumber = 1, pageSize = 10 };

        var team = await client.Post("/api/Task/TaskStatisticsTeam", range).Data();
        Assert.Equal(new[] { 0, 1, 1, 0 }, team.GetProperty("columnData").EnumerateArray().Select(e => e.GetInt32()));
        Assert.Equal(2, (await client.Post("/api/Task/TaskDetail", range).Json()).GetProperty("totalItems").GetInt32());
        var classic = await client.Post("/api/Task/TaskClassicReport", new { id, pageNumber = 1, pageSize = 10 }).Data();
        Assert.Equal((2, 1), (classic[0].GetProperty("totalTask").GetInt32(), classic[0].GetProperty("taskComplete").GetInt32()));
        var counts = await client.GetAsync("/api/Task/TaskStatistics/1").Data();
        Assert.Equal(counts.GetProperty("totalTask").GetInt32(), counts.GetProperty("taskStatuses").EnumerateObject().Sum(s => s.Value.GetInt32()));
        Assert.Contains((await client.GetAsync("/api/Task/GetTaskUser").Data()).EnumerateArray(), u => u.GetProperty("id").GetInt32() == employee);
        Assert.Contains((await client.Post("/api/Task/TaskExportExcel", new { taskType = 1, filterType = "x", filterValue = "Report" }).Data()).EnumerateArray(), t => t.GetProperty("id").GetInt32() == id);
        Assert.True((await client.GetAsync("/api/Task/GetTaskLookUp").Data()).GetProperty("taskTypes").GetArrayLength() == 2);
        var pdf = await client.Post("/api/Task/TaskTeamReportPdf", new { id });
        Assert.Equal("application/pdf", pdf.Content.Headers.ContentType!.MediaType, ignoreCase: true);
        Assert.StartsWith("%PDF", await pdf.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Task_routes_need_the_permission_and_view_by_assign_limits_the_list()
    {
        var admin = await Manager(program);
        var (mine, other) = (await Employee(program, admin, Unique("Iyad")), await Employee(program, admin, Unique("Jana")));
        var tag = Unique("Scope");
        var own = await NewTask(program, admin, tag + "-own", mine);
        await NewTask(program, admin, tag + "-other", other);

        var outsider = await program.ClientAs(Unique("nobody"), "city.view");
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.GetAsync($"/api/Task/{own}")).StatusCode);

        var user = await program.ClientAs(Unique("assignee"), "tasklist.view,tasklist.viewByAssign", new { type = "Other", employeeId = mine });
        var page = await user.Post("/api/Task", new { pageNumber = 1, pageSize = 10, filterValue = tag }).Data();
        Assert.Equal(own, page.EnumerateArray().Single().GetProperty("id").GetInt32());
        var current = await user.GetAsync($"/api/Task/GetCurrentUserTasks?pageNumber=1&pageSize=10&filterValue={tag}").Data();
        Assert.Equal(own, current.EnumerateArray().Single().GetProperty("id").GetInt32());
    }

    [Fact]
    public async Task Task_processes_register_edit_list_and_delete()
    {
        var client = await Manager(program);
        var name = Unique("Review");
        await client.Post("/api/TaskProcess/Register", new { arabicName = name, englishName = name, classColor = "c", icon = "i", color = "red" }).Data();
        var id = program.Read(db => db.TaskProcess.Single(p => p.EnglishName == name).Id);
        await client.PutAsJsonAsync($"/api/TaskProcess/Edit/{id}", new { id, arabicName = name, englishName = name, classColor = "c", icon = "i", color = "blue" }).Data();
        Assert.Equal("blue", (await client.GetAsync($"/api/TaskProcess/GetById/{id}").Data()).GetProperty("color").GetString());
        Assert.Equal(1, (await client.Post("/api/TaskProcess/GetAll", new { pageNumber = 1, pageSize = 10, filterValue = name }).Json()).GetProperty("totalItems").GetInt32());
        await client.DeleteAsync($"/api/TaskProcess/SoftDelete/{id}").Data();
        Assert.Equal(0, (await client.Post("/api/TaskProcess/GetAll", new { pageNumber = 1, pageSize = 10, filterValue = name }).Json()).GetProperty("totalItems").GetInt32());
        await client.DeleteAsync($"/api/TaskProcess/Delete/{id}").Data();
        Assert.False(program.Read(db => db.TaskProcess.Any(p => p.Id == id)));
    }

    internal static async Task<int> WorkTime(ProgramFixture program, HttpClient client)
    {
        var name = Unique("10:00 AM");
        await client.Post("/api/WorkTime/Register", new { workTime = name, sortBy = 1, isActive = true }).Data();
        return program.Read(db => db.TbWorkTimes.Single(w => w.WorkTime == name).WorkTimeCode);
    }

    /// <summary>A shift registered through the route with its users; returns its id.</summary>
    internal static async Task<int> Shift(ProgramFixture program, HttpClient client, string name, int[] users, int[]? times = null, int[]? followers = null)
    {
        await client.Post("/api/Shift/register", new
        {
            name, sort = 1, isActive = true, maxTaskForEmployee = 5,
            shiftTimeWorks = (times ?? []).Select(t => new { workTimeId = t }),
            shiftUsers = users.Select(u => new { userId = u }),
            shiftFollowers = (followers ?? []).Select(f => new { followerId = f }),
        }).Data();
        return program.Read(db => db.Shifts.Single(s => s.Name == name).Id);
    }

    private static Task<HttpResponseMessage> DeleteWithBody(HttpClient client, string url, object body) =>
        client.SendAsync(new HttpRequestMessage(HttpMethod.Delete, url) { Content = JsonContent.Create(body) });

    [Fact]
    public async Task Shifts_register_link_times_and_users_toggle_and_delete()
    {
        var client = await Manager(program);
        var (a, b) = (await Employee(program, client, Unique("Kamal")), await Employee(program, client, Unique("Lina")));
        var (morning, evening) = (await WorkTime(program, client), await WorkTime(program, client));
        var name = Unique("Morning");
        var id = await Shift(program, client, name, [a], [morning], [b]);

        var shift = await client.GetAsync($"/api/Shift/{id}").Data();
        Assert.Equal((a, b, morning), (shift.GetProperty("shiftUsers")[0].GetInt32(), shift.GetProperty("shiftFollowers")[0].GetInt32(), shift.GetProperty("shiftTimeWorks")[0].GetInt32()));
        var listed = (await client.Post("/api/Shift", new { pageNumber = 1, pageSize = 10, filterValue = name }).Data())[0];
        Assert.Equal(b, listed.GetProperty("followers")[0].GetProperty("followerId").GetInt32());

        // Links are added once: a second add of the same pair changes nothing.
        for (var i = 0; i < 2; i++)
        {
            Assert.Equal(HttpStatusCode.NoContent, (await client.Post("/api/Shift/AddShiftTime", new { shiftId = id, workTimeId = evening })).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await client.Post("/api/Shift/AddShiftUser", new { shiftId = id, userId = b })).StatusCode);
        }
        Assert.Equal(2, program.Read(db => db.ShiftTimeWorks.Count(t => t.ShiftId == id)));
        Assert.Equal(2, program.Read(db => db.ShiftUsers.Count(u => u.ShiftId == id)));
        await DeleteWithBody(client, "/api/Shift/DeleteShiftTimeById", new { shiftId = id, workTimeId = morning });
        await DeleteWithBody(client, "/api/Shift/DeleteShiftUserById", new { shiftId = id, userId = a });
        Assert.Equal(evening, program.Read(db => db.ShiftTimeWorks.Single(t => t.ShiftId == id).WorkTimeId));
        Assert.Equal(b, program.Read(db => db.ShiftUsers.Single(u => u.ShiftId == id).UserId));

        await client.Post($"/api/Shift/Edit/{id}", new { id, name, sort = 2, isActive = true, maxTaskForEmployee = 9, shiftUsers = new[] { new { userId = a } } }).Data();
        var edited = program.Read(db => db.Shifts.Include(s => s.ShiftUsers).Include(s => s.ShiftTimeWorks).Single(s => s.Id == id));
        Assert.Equal((9, a, 0), (edited.MaxTaskForEmployee, edited.ShiftUsers.Single().UserId, edited.ShiftTimeWorks.Count));

        await client.GetAsync($"/api/Shift/UpdateActive/{id}").Data();
        Assert.False(program.Read(db => db.Shifts.Single(s => s.Id == id).IsActive));
        Assert.Contains((await client.GetAsync("/api/Shift/ShiftLookUp").Data()).GetProperty("employees").EnumerateArray(), e => e.GetProperty("id").GetInt32() == a);
        Assert.False((await client.GetAsync("/api/Shift/999999").Json()).GetProperty("success").GetBoolean());

        var other = await Shift(program, client, Unique("Spare"), [a]);
        await client.DeleteAsync($"/api/Shift/{id}").Data();
        await client.Post("/api/Shift/DeleteRange", new[] { other }).Data();
        Assert.False(program.Read(db => db.Shifts.Any(s => s.Id == id || s.Id == other)));
    }

    [Fact]
    public async Task Employee_holidays_register_filter_edit_and_delete()
    {
        var client = await Manager(program);
        var name = Unique("Mona");
        var employee = await Employee(program, client, name);
        await client.Post("/api/EmployeeHoliday/Register", new { employeeId = employee, dateFrom = new DateTime(2030, 5, 1), dateTo = new DateTime(2030, 5, 10), note = "hajj" }).Data();
        var id = program.Read(db => db.EmployeeHolidays.Single(h => h.EmployeeId == employee).Id);

        var inRange = new { pageNumber = 1, pageSize = 10, filterValue = name, dateFrom = new DateTime(2030, 5, 1), dateTo = new DateTime(2030, 5, 10) };
        var page = await client.Post("/api/EmployeeHoliday", inRange).Data();
        Assert.Equal(name, page[0].GetProperty("employeeName").GetString());
        // A holiday running past DateTo is left out.
        Assert.Equal(0, (await client.Post("/api/EmployeeHoliday", inRange with { dateTo = new DateTime(2030, 5, 9) }).Json()).GetProperty("totalItems").GetInt32());

        await client.Post($"/api/EmployeeHoliday/Edit/{id}", new { id, employeeId = employee, dateFrom = new DateTime(2030, 5, 2), dateTo = new DateTime(2030, 5, 3), note = "short" }).Data();
        Assert.Equal("short", (await client.GetAsync($"/api/EmployeeHoliday/{id}").Data()).GetProperty("note").GetString());
        Assert.Contains((await client.GetAsync("/api/EmployeeHoliday/GetEmployeeLookup").Data()).GetProperty("employeeList").EnumerateArray(), e => e.GetProperty("id").GetInt32() == employee);
        Assert.Contains((await client.GetAsync("/api/EmployeeHoliday/GetDropDown").Data()).EnumerateArray(), e => e.GetProperty("id").GetInt32() == id);

        await client.DeleteAsync($"/api/EmployeeHoliday/SoftDelete/{id}").Data();
        Assert.Equal(0, (await client.Post("/api/EmployeeHoliday", new { pageNumber = 1, pageSize = 10, filterValue = name }).Json()).GetProperty("totalItems").GetInt32());
        await client.DeleteAsync($"/api/EmployeeHoliday/Delete/{id}").Data();
        Assert.False(program.Read(db => db.EmployeeHolidays.Any(h => h.Id == id)));
    }

    [Fact]
    public async Task Employee_shift_changes_register_edit_list_and_delete()
    {
        var client = await Manager(program);
        var employee = await Employee(program, client, Unique("Nour"));
        var shift = await Shift(program, client, Unique("Night"), [employee]);
        await client.Post("/api/EmployeeChangeShift/Register", new { employeeId = employee, shiftFromId = shift, dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(7), note = "swap" }).Data();
        var id = program.Read(db => db.EmployeeChangeShifts.Single(c => c.EmployeeId == employee).Id);

        await client.Post($"/api/EmployeeChangeShift/Edit/{id}", new { id, employeeId = employee, shiftFromId = shift, dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(1), note = "swapped" }).Data();
        Assert.Equal("swapped", (await client.GetAsync($"/api/EmployeeChangeShift/{id}").Data()).GetProperty("note").GetString());
        var page = await client.Post("/api/EmployeeChangeShift", new { pageNumber = 1, pageSize = 100 }).Data();
        Assert.Contains(page.EnumerateArray(), c => c.GetProperty("id").GetInt32() == id && c.GetProperty("employeeName").GetString()!.StartsWith("Nour"));
        var lookup = await client.GetAsync("/api/EmployeeChangeShift/GetEmployeeChangeShiftLookup").Data();
        Assert.Contains(lookup.GetProperty("shifts").EnumerateArray(), s => s.GetProperty("id").GetInt32() == shift);
        Assert.Contains((await client.GetAsync("/api/EmployeeChangeShift/GetDropDown").Data()).EnumerateArray(), e => e.GetProperty("id").GetInt32() == id);

        await client.DeleteAsync($"/api/EmployeeChangeShift/SoftDelete/{id}").Data();
        Assert.True(program.Read(db => db.EmployeeChangeShifts.Single(c => c.Id == id).IsDeleted));
    }

    [Fact]
    public async Task Banners_keep_their_image_through_edits()
    {
        var client = await Manager(program);
        var name = Unique("Sale");
        using var form = new MultipartFormDataContent
        {
            { new StringContent(name), "bannerName" }, { new StringContent("true"), "isActive" },
            { new ByteArrayContent("jpg"u8.ToArray()), "image", "banner.jpg" },
        };
        await client.PostAsync("/api/Banner/Register", form).Data();
        var banner = program.Read(db => db.TbBanners.Single(b => b.BannerName == name));
        Assert.StartsWith("Banner/", banner.ImageUrl);
        Assert.Equal(banner.BannerCode, (await client.GetAsync($"/api/Banner/{banner.BannerCode}").Data()).GetProperty("bannerCode").GetInt32());

        using var edit = new MultipartFormDataContent { { new StringContent(name + "!"), "bannerName" }, { new StringContent("true"), "isActive" } };
        await client.PostAsync($"/api/Banner/Edit/{banner.BannerCode}", edit).Data();
        Assert.Equal((name + "!", banner.ImageUrl), program.Read(db => db.TbBanners.Where(b => b.BannerCode == banner.BannerCode).Select(b => new { b.BannerName, b.ImageUrl }).AsEnumerable().Select(b => (b.BannerName, b.ImageUrl)).Single()));
        Assert.Contains((await client.Post("/api/Banner", new { pageNumber = 1, pageSize = 100 }).Data()).EnumerateArray(), b => b.GetProperty("bannerCode").GetInt32() == banner.BannerCode);

        await client.DeleteAsync($"/api/Banner/Delete/{banner.BannerCode}").Data();
        Assert.True(program.Read(db => db.TbBanners.Single(b => b.BannerCode == banner.BannerCode).IsDeleted));
    }

    [Fact]
    public async Task General_setting_is_created_by_an_edit_without_id_then_edited_and_read()
    {
        var client = await Manager(program);
        object Setting(int? id, string prefix) => new
        {
            id, taskPerfix = prefix, orderPerfix = "ORD", visitMessage = "v {0}", reviewMessage = "r", recallMessage = "c", compainMessage = "m",
            confirmOrderMessage = "o", invoiceMessageWithDiscount = "d", invoiceMessageWithOutDiscount = "n", tax = 15, sendInvoiceOdoo = false,
        };
        var current = await client.Post("/api/GeneralSetting", new { }).Data();
        int id;
        if (current.ValueKind == JsonValueKind.Null)
        {
            await client.Post("/api/GeneralSetting/Edit/0", Setting(null, "TSK")).Data();
            id = program.Read(db => db.GeneralSetting.OrderBy(g => g.Id).First().Id);
        }
        else id = current.GetProperty("id").GetInt32();

        var prefix = Unique("T");
        await client.Post($"/api/GeneralSetting/Edit/{id}", Setting(id, prefix)).Data();
        Assert.Equal(prefix, (await client.GetAsync("/api/GeneralSetting/GetSettingTask").Data()).GetProperty("taskPerfix").GetString());
        Assert.Equal(15m, (await client.GetAsync("/api/GeneralSetting/GetSpecificSetting").Data()).GetProperty("tax").GetDecimal());
        Assert.False((await client.Post("/api/GeneralSetting/Edit/999999", Setting(999999, prefix)).Json()).GetProperty("success").GetBoolean());

        // The task prefix shows in a task read.
        var employee = await Employee(program, client, Unique("Omar"));
        var task = await NewTask(program, client, Unique("Prefixed"), employee);
        Assert.Equal(prefix, (await client.GetAsync($"/api/Task/{task}").Data()).GetProperty("taskPerfix").GetString());
    }

    [Fact]
    public async Task Free_shift_slots_are_shared_round_robin_and_holidays_are_skipped()
    {
        var client = await Manager(program);
        var city = Unique("Jeddah");
        await client.Post("/api/City/Register", new { cityName = city, isActive = true }).Data();
        var cityCode = program.Read(db => db.TbCities.Single(c => c.CityName == city).CityCode);
        var time = await WorkTime(program, client);
        var team = Unique("Team");
        await client.Post("/api/Team/Register", new { teamName = team, cityCode, target = 1, isActive = true, teamWorkTimes = new[] { new { workTimeCode = time } } }).Data();
        var names = new[] { Unique("Qais"), Unique("Rana"), Unique("Saad") };
        var users = new List<int>();
        foreach (var name in names) users.Add(await Employee(program, client, name));
        await client.Post("/api/EmployeeHoliday/Register", new { employeeId = users[2], dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(3), note = "leave" }).Data();
        var shift = await Shift(program, client, Unique("Slots"), users.ToArray(), [time]);
        var slot = new { shiftSort = shift, dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(1) };

        // Without orders every work time of the team is free on both days.
        var empty = await client.Post("/api/Task/GetTaskEmpty", slot).Data();
        Assert.Equal(new[] { DateTime.Today, DateTime.Today.AddDays(1) }, empty.EnumerateArray().Select(t => t.GetProperty("dateVisit").GetDateTime().Date));
        Assert.All(empty.EnumerateArray(), t => Assert.Equal(team, t.GetProperty("teamCodeName").GetString()));

        await client.Post("/api/Task/AssignTaskByShift", slot).Data();
        var given = program.Read(db => db.TaskMasters.Where(t => t.TaskMasterAssignees.Any(a => users.Contains(a.UserId)))
            .Select(t => new { User = t.TaskMasterAssignees.Single().UserId, Steps = t.TaskDetails.Count }).ToList());
        Assert.Equal(new[] { (users[0], 1), (users[1], 1) }, given.Select(g => (g.User, g.Steps)).OrderBy(g => g.User));
        Assert.Equal(0, Notifications(users[2], "المهام اليومية - " + names[2]));

        Assert.True((await client.Post("/api/Task/AssignPendingTasks", new { }).Data()).GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Task_count_check_drops_surplus_unstarted_steps_of_long_tasks()
    {
        var client = await Manager(program);
        var day = new DateTime(2031, 3, 3);
        var id = await NewTask(program, client, Unique("Long"), day, await Employee(program, client, Unique("Tamer")));
        for (var i = 0; i < 20; i++)
            await client.Post("/api/Task/AddUpdateDetailTask", new { taskMasterId = id, name = "step " + i, taskStatus = 2 }).Data();
        foreach (var step in program.Read(db => db.TaskDetails.Where(d => d.TaskMasterId == id).OrderBy(d => d.Sort).Select(d => d.Id).Take(15).ToList()))
            await client.Post("/api/Task/AddUpdateDetailTask", new { id = step, taskMasterId = id, name = "waiting", taskStatus = 1 }).Data();

        // 20 steps, 15 not started: the not-started ones beyond the first 10 go.
        var anonymous = program.CreateClient();
        await anonymous.Post("/api/Task/CheckTaskCount", new { dateFrom = day, dateTo = day }).Data();
        var dropped = program.Read(db => db.TaskDetails.Where(d => d.TaskMasterId == id && d.IsDeleted).Select(d => new { d.TaskStatus, d.Note }).ToList());
        Assert.Equal(5, dropped.Count);
        Assert.All(dropped, d => Assert.Equal((TaskStatus.notStart, "$"), (d.TaskStatus, d.Note)));
    }
}
