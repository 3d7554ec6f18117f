using UnityEngine;
using Xunit;

[Collection("game")]
public class CoreLoopTests
{
    class Counter : CustomBehaviour
    {
        public Core.Layer layer = Core.Layer.main;
        public int updates;

        public override Core.Layer timeline => layer;

        public override void update_frame()
        {
            updates++;
        }
    }

    [Fact]
    public void paused_main_layer_stops_its_cooldowns_and_behaviours_while_ui_goes_on()
    {
        var on_main = new GameObject("main").AddComponent<Counter>();
        var on_ui = new GameObject("ui").AddComponent<Counter>();
        on_ui.layer = Core.Layer.ui;
        Core.Updater.add(on_main);
        Core.Updater.add(on_ui);
        Time.deltaTime = 0.5f;
        var cooldown = new Cooldown(1f, Core.Layer.main);
        cooldown.start();

        Core.Layer.main.pause(true);
        for (int i = 0; i < 4; i++)
        {
            Core.Updater.update();
        }
        Assert.False(cooldown.is_ready);
        Assert.Equal(0, on_main.updates);
        Assert.Equal(4, on_ui.updates);

        Core.Layer.main.pause(false);
        for (int i = 0; i < 2; i++)
        {
            Core.Updater.update();
        }
        Assert.True(cooldown.is_ready);
        Assert.Equal(2, on_main.updates);
    }
}
