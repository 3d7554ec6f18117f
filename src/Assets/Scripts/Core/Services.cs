public static class Services
{
    public static InApp in_app;
    public static SaveApi save_api;

    public static void submit_stats(PlayerSave data)
    {
        Kong.submit("level", data.level.get_total());
        Kong.submit("kills", data.kills.get_total());
        Kong.submit("bosses", data.bosses.get_total());
        Kong.submit("resets", data.resets);
    }
}
