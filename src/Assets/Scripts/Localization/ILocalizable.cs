public interface ILocalizable {
    void on_data_update();
}
