using System;

/// <summary>
/// A slot's hatching egg, saved as JSON. Seconds is the time left and Date the last tick, so time
/// away is counted on the next load.
/// </summary>
[Serializable]
public class Hatch
{
    public int Seconds;
    public int IdSticker;
    public int IdIncubator;
    public bool IsCompleted;
    public DateTime Date;

    public Hatch(int seconds, int idSticker, int idIncubator, bool isCompleted, DateTime date)
    {
        Seconds = seconds;
        IdSticker = idSticker;
        IdIncubator = idIncubator;
        IsCompleted = isCompleted;
        Date = date;
    }
}
