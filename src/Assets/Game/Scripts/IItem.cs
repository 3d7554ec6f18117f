public interface IItem
{
    bool is_valid { get; }
    ItemModel item_model();
}
