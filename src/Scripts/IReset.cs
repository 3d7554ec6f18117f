public interface IReset
{
    void soft_reset();
    void hard_reset();
}
