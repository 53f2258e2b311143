using PeltaLin.Shared;

namespace PeltaLin.Shared.View;

/// <summary>
/// The opening hours of a weekday (0 is Sunday).
/// </summary>
public class SettingDaysOfWeekView
{
    public int Weekday { get; set; }
    public bool IsOpen { get; set; }
    public List<ScheduleTemplate> ScheduleTemplates { get; set; } = new();
}
