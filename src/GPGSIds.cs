/// <summary>
/// Gathers leaderboard and achievement identifiers as string constants in one static class, so
/// other code can refer to them by name instead of repeating the literals. The prefix of each
/// constant, leaderboard_ or achievement_, matches the prefix of its value. The two kinds are mixed
/// together rather than grouped. Because they are const, the compiler copies each value into every
/// place that uses it, so changing a value means rebuilding any assembly that reads it.
/// </summary>
public static class GPGSIds {
    /// <summary>
    /// Each name is the lowercase form of its value with the _ID part removed: leaderboard_revert
    /// holds LEADERBOARD_ID_REVERT, and a new entry should keep that pairing.
    /// </summary>
    public const string leaderboard_cunning_stunts = "LEADERBOARD_ID_CUNNING_STUNTS";
    /// <summary>
    /// Entries follow no alphabetical order and no order by kind, so a new one can go anywhere
    /// without changing any other value.
    /// </summary>
    public const string leaderboard_revert = "LEADERBOARD_ID_REVERT";
    /// <summary>
    /// Achievement entries sit among the leaderboard ones, and the class offers no grouping or
    /// lookup, so code that needs only one kind has to pick those constants by name.
    /// </summary>
    public const string achievement_hucker = "ACHIEVEMENT_ID_HUCKER";
    public const string achievement_bohan = "ACHIEVEMENT_ID_BOHAN";
    public const string leaderboard_fast_lane = "LEADERBOARD_ID_FAST_LANE";
    public const string leaderboard_look_sharp = "LEADERBOARD_ID_LOOK_SHARP";
    public const string achievement_priest = "ACHIEVEMENT_ID_PRIEST";
    public const string leaderboard_penny_lane = "LEADERBOARD_ID_PENNY_LANE";
    public const string leaderboard_big_hitter = "LEADERBOARD_ID_BIG_HITTER";
    public const string achievement_buitrago = "ACHIEVEMENT_ID_BUITRAGO";
    public const string achievement_lima = "ACHIEVEMENT_ID_LIMA";
    public const string leaderboard_wildcard = "LEADERBOARD_ID_WILDCARD";
    public const string leaderboard_the_way = "LEADERBOARD_ID_THE_WAY";
    public const string leaderboard_homeward_bound = "LEADERBOARD_ID_HOMEWARD_BOUND";
    public const string leaderboard_remains = "LEADERBOARD_ID_REMAINS";
    public const string leaderboard_automatic = "LEADERBOARD_ID_AUTOMATIC";
    public const string leaderboard_jurassic = "LEADERBOARD_ID_JURASSIC";
    public const string leaderboard_rolled_up = "LEADERBOARD_ID_ROLLED_UP";
    public const string leaderboard_woodwork = "LEADERBOARD_ID_WOODWORK";
    public const string achievement_rich = "ACHIEVEMENT_ID_RICH";
    public const string leaderboard_the_rhythm = "LEADERBOARD_ID_THE_RHYTHM";
    public const string leaderboard_birdman = "LEADERBOARD_ID_BIRDMAN";
    public const string leaderboard_big_wheeler = "LEADERBOARD_ID_BIG_WHEELER";
    public const string leaderboard_hang_tight = "LEADERBOARD_ID_HANG_TIGHT";
    public const string leaderboard_dead_end = "LEADERBOARD_ID_DEAD_END";
    public const string leaderboard_roll_deep = "LEADERBOARD_ID_ROLL_DEEP";
    public const string achievement_hawk = "ACHIEVEMENT_ID_HAWK";
    public const string leaderboard_duck_n_dive = "LEADERBOARD_ID_DUCK_N_DIVE";
    public const string achievement_doyle = "ACHIEVEMENT_ID_DOYLE";
    public const string leaderboard_swerve_n_curve = "LEADERBOARD_ID_SWERVE_N_CURVE";
    public const string leaderboard_flipped_off = "LEADERBOARD_ID_FLIPPED_OFF";
    public const string leaderboard_go_slow = "LEADERBOARD_ID_GO_SLOW";
    public const string leaderboard_reup = "LEADERBOARD_ID_REUP";
    public const string leaderboard_triple_threat = "LEADERBOARD_ID_TRIPLE_THREAT";
    public const string leaderboard_bonk = "LEADERBOARD_ID_BONK";
    /// <summary>
    /// This tail can start with digits only because the leaderboard_ prefix comes first; a C#
    /// identifier cannot begin with a digit, so an entry without a prefix would need a different
    /// name.
    /// </summary>
    public const string leaderboard_40_oz = "LEADERBOARD_ID_40_OZ";
    public const string achievement_mirra = "ACHIEVEMENT_ID_MIRRA";
    public const string leaderboard_independence = "LEADERBOARD_ID_INDEPENDENCE";
    public const string achievement_dugan = "ACHIEVEMENT_ID_DUGAN";
    public const string leaderboard_stone_cold = "LEADERBOARD_ID_STONE_COLD";
    public const string leaderboard_camel_back = "LEADERBOARD_ID_CAMEL_BACK";
    public const string leaderboard_elm_street = "LEADERBOARD_ID_ELM_STREET";
    public const string leaderboard_techno = "LEADERBOARD_ID_TECHNO";
    public const string leaderboard_throwback = "LEADERBOARD_ID_THROWBACK";
    public const string leaderboard_off_the_rails = "LEADERBOARD_ID_OFF_THE_RAILS";
    public const string leaderboard_the_saloon = "LEADERBOARD_ID_THE_SALOON";
    public const string achievement_roey = "ACHIEVEMENT_ID_ROEY";
    public const string leaderboard_humpday = "LEADERBOARD_ID_HUMPDAY";
    public const string leaderboard_fireside = "LEADERBOARD_ID_FIRESIDE";
    public const string achievement_enarson = "ACHIEVEMENT_ID_ENARSON";
    public const string leaderboard_wacky_racer = "LEADERBOARD_ID_WACKY_RACER";
    public const string leaderboard_the_matador = "LEADERBOARD_ID_THE_MATADOR";
    public const string achievement_young = "ACHIEVEMENT_ID_YOUNG";
    public const string achievement_ellis = "ACHIEVEMENT_ID_ELLIS";
    public const string achievement_crandall = "ACHIEVEMENT_ID_CRANDALL";
    public const string leaderboard_rickety_press = "LEADERBOARD_ID_RICKETY_PRESS";
    public const string leaderboard_pistol = "LEADERBOARD_ID_PISTOL";
    public const string leaderboard_back_to_school = "LEADERBOARD_ID_BACK_TO_SCHOOL";
    public const string leaderboard_firestarter = "LEADERBOARD_ID_FIRESTARTER";
    public const string leaderboard_the_rascal = "LEADERBOARD_ID_THE_RASCAL";
    public const string leaderboard_savvy = "LEADERBOARD_ID_SAVVY";
    public const string leaderboard_classique = "LEADERBOARD_ID_CLASSIQUE";
    public const string leaderboard_stumped = "LEADERBOARD_ID_STUMPED";
    public const string achievement_shepherd = "ACHIEVEMENT_ID_SHEPHERD";
    /// <summary>
    /// The four tutorial leaderboards are the only entries numbered as a series, running 1 to 4 in
    /// order; code that starts from a tutorial number has to map it to one of these constants
    /// itself.
    /// </summary>
    public const string leaderboard_tutorial_1 = "LEADERBOARD_ID_TUTORIAL_1";
    public const string leaderboard_tutorial_2 = "LEADERBOARD_ID_TUTORIAL_2";
    public const string leaderboard_tutorial_3 = "LEADERBOARD_ID_TUTORIAL_3";
    public const string leaderboard_tutorial_4 = "LEADERBOARD_ID_TUTORIAL_4";
    public const string leaderboard_patch_work = "LEADERBOARD_ID_PATCH_WORK";
    public const string leaderboard_mali = "LEADERBOARD_ID_MALI";
    public const string leaderboard_stilted = "LEADERBOARD_ID_STILTED";
    public const string leaderboard_landing_pad = "LEADERBOARD_ID_LANDING_PAD";
    public const string leaderboard_the_ridge = "LEADERBOARD_ID_THE_RIDGE";
    public const string leaderboard_the_loop = "LEADERBOARD_ID_THE_LOOP";
    public const string leaderboard_walk_the_plank = "LEADERBOARD_ID_WALK_THE_PLANK";
    /// <summary>
    /// Any added identifier must be a compile-time constant string; a value read at run time would
    /// need static readonly instead of const.
    /// </summary>
    public const string leaderboard_speedball = "LEADERBOARD_ID_SPEEDBALL";
}
