/// <summary>
/// Caches a formatted string for a double and formats again only when the value changes, returning
/// whether str changed. The first call always formats, since str starts null. Without a format it
/// uses Numbers.write_number; otherwise string.Format with the value as {0}.
/// </summary>
public class StringNumber
{
    readonly string format;
    double value;

    public string str { get; private set; }

    public StringNumber()
    {
    }

    public StringNumber(string format)
    {
        this.format = format;
    }

    public bool set_value(double value)
    {
        if (str != null && this.value == value)
        {
            return false;
        }

        this.value = value;
        str = format == null ? Numbers.write_number(value) : string.Format(format, value);
        return true;
    }
}
