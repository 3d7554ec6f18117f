public class StringTime
{
    double value;

    public string str { get; private set; }

    public bool set_value(double value)
    {
        // The null check forces a conversion on the first call even when the value equals the
        // default 0; afterwards an unchanged value skips the formatting and returns false.
        if (str != null && this.value == value)
        {
            return false;
        }

        this.value = value;
        str = Numbers.convert_time_units(value);
        return true;
    }
}
