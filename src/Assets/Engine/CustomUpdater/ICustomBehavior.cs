public interface ICustomBehavior {
	Core.Layer timeline { get; }
	bool can_be_updated { get; }
	bool exists { get; }
	void update_frame();
	void on_pause();
}
