public interface IVIdeoAd
{
    void show();
    bool is_ready();
}
