/*
 * Holds the English display text for the game's menus as public static fields, so any code reads
 * them as EN_LANG.NAME without creating an instance. Single strings cover skater titles and bios,
 * outfit and shoe names, shared labels and popup messages. Arrays cover boards, trucks, wheels and
 * locations, and a title array and its how-to-unlock array are kept in step by position. Line
 * breaks are written into the text with \n, so each string carries its own wrapping. Two messages
 * hold a {0} slot meant for string.Format.
 */
using UnityEngine;

/// <summary>
/// The fields are static and not readonly, so code elsewhere may replace any text at run time;
/// there is one copy per field, so every later reader sees the replacement.
/// </summary>
public class EN_LANG
{
    /// <summary>
    /// The constructor sets nothing and the class has no instance state, so an instance offers
    /// nothing beyond the static fields.
    /// </summary>
    public EN_LANG()
    {
    }

    /// <summary>
    /// Each skater has a _TITLE used as a heading and a _BIO body; the two variants that follow
    /// pair with this one and keep the same bio text with only the title changed.
    /// </summary>
    public static string MIKE_V_CURRENT_TITLE = "MIKE V CURRENT";
    /// <summary>
    /// The six pieces join into one string with five \n breaks, the last piece having none, so the
    /// bio shows as six lines of about 26 characters each.
    /// </summary>
    public static string MIKE_V_CURRENT_BIO = 	"Born and raised in Edison,\n" +
                                                "New Jersey, Mike V was the\n" +
                                                "first East Coast based\n" +
                                                "street skater to emerge on\n" +
                                                "the scene and became\n"+
												"an overnight sensation.";

    /// <summary>
    /// Second variant of the same skater; only the title differs from the first.
    /// </summary>
    public static string MIKE_V_LONGHAIR_TITLE = "MIKE V RUGGED";
    /// <summary>
    /// Same text as the bio above, character for character; the fields are separate strings, so an
    /// edit to one must be repeated in all three to keep them alike.
    /// </summary>
    public static string MIKE_V_LONGHAIR_BIO = "Born and raised in Edison,\n" +
                                                "New Jersey, Mike V was the\n" +
                                                "first East Coast based\n" +
                                                "street skater to emerge on\n" +
                                                "the scene and became\n" +
                                                "an overnight sensation.";

    /// <summary>
    /// Third variant of the same skater, again differing only in its title.
    /// </summary>
    public static string MIKE_V_SHORTHAIR_TITLE = "MIKE V CLASSIC";
	/// <summary>
	/// Identical to the two bios above it.
	/// </summary>
	public static string MIKE_V_SHORTHAIR_BIO = "Born and raised in Edison,\n" +
                                                "New Jersey, Mike V was the\n" +
                                                "first East Coast based\n" +
                                                "street skater to emerge on\n" +
                                                "the scene and became\n" +
                                                "an overnight sensation.";

    /// <summary>
    /// The remaining skaters follow the same TITLE/BIO pairing: an uppercase name, then a body of
    /// six lines with five breaks.
    /// </summary>
    public static string ZOEY_TITLE = "ZOEY";
    public static string ZOEY_BIO =     "Living on the West Coast,\n" +
                                        "Zoey is a tattoo artist and\n" +
                                        "musician. She enjoys riding\n" +
                                        "the streets and letting\n" +
                                        "her creativity take over\n" +
                                        "while on her board.";

    public static string DARRYL_TITLE = "DARRYL";
    /// <summary>
    /// As with every bio here, the breaks are placed by hand to fit a narrow panel; rewording a
    /// line means moving the \n markers too.
    /// </summary>
    public static string DARRYL_BIO =   "DJ and beat maker, Darryl\n" +
                                        "loves to crank up the bass\n" +
                                        "and pop some of the most\n" +
                                        "insane tricks. He is one of\n" +
                                        "the best technical skaters\n" +
                                        "out there.";

    public static string LUCAS_TITLE = "LUCAS";
    public static string LUCAS_BIO =    "When Lucas is not at a\n" +
                                        "punk rock show, you can\n" +
                                        "find him on his board. He is\n" +
                                        "an aggressive skater with\n" +
                                        "more than one trick up his\n" +
                                        "sleeves.";

    public static string RACHEL_TITLE = "RACHEL";
    /// <summary>
    /// Same six-line layout as the other bios; the final piece ends without a \n, so no empty line
    /// follows the text.
    /// </summary>
    public static string RACHEL_BIO =   "With a thirst for speed\n" +
                                        "since her youth, Rachel\n" +
                                        "enjoys extreme sports and\n" +
                                        "danger. She is the only\n" +
                                        "female skater that was\n" +
                                        "able to land a 900.";

    public static string TYLER_TITLE = "TYLER";
    /// <summary>
    /// The hyphen in "every-" splits a word across two lines by hand, since the breaks are fixed in
    /// the text and not computed; rewording requires placing them again.
    /// </summary>
    public static string TYLER_BIO =    "From cars to skateboards,\n" +
                                        "Tyler is addicted to every-\n" +
                                        "thing that has wheels. He\n" +
                                        "loves nothing more than\n" +
                                        "the thrill of going fast\n" +
                                        "and being wreckless.";
	//OUTFIT
	//IDs 1-8
	public static string OUTFIT_1A_TITLE = "Go Team!";
	/// <summary>
	/// Outfits come as an A and a B title for each id from 1 to 8, so a lookup needs both the id
	/// and the variant letter; these two lines are the pair for id 1.
	/// </summary>
	public static string OUTFIT_1B_TITLE = "Vallely Elephant";

	public static string OUTFIT_2A_TITLE = "Mobs Run Wild";
	/// <summary>
	/// Id 2's pair; the naming scheme OUTFIT_&lt;id&gt;&lt;A|B&gt;_TITLE holds for every id through
	/// 8.
	/// </summary>
	public static string OUTFIT_2B_TITLE = "Militia";

	public static string OUTFIT_3A_TITLE = "1904 Logo";
	public static string OUTFIT_3B_TITLE = "Whats your Poison";

	public static string OUTFIT_4A_TITLE = "Spike";
	public static string OUTFIT_4B_TITLE = "Stolen Secrets BF";

	public static string OUTFIT_5A_TITLE = "Prototype T-Shirt";
	public static string OUTFIT_5B_TITLE = "Skull & Sword";

	public static string OUTFIT_6A_TITLE = "Winged Ripper";
	public static string OUTFIT_6B_TITLE = "Revolution Mother";

	public static string OUTFIT_7A_TITLE = "Rat Bones";
	public static string OUTFIT_7B_TITLE = "Jim Plastic Hoodie";

	public static string OUTFIT_8A_TITLE = "Mechanical Rat";
	/// <summary>
	/// Id 8 is the last outfit pair; a new id needs both an A and a B field following the same
	/// naming scheme.
	/// </summary>
	public static string OUTFIT_8B_TITLE = "Blue Flannel";

	//SHOES
	//IDs 1-8
	public static string SHOES_1A_TITLE = "Enigma Genesis";
	/// <summary>
	/// Shoe titles repeat across ids and variants (the 1A title returns as 2B, and 3A matches 1B),
	/// so a title cannot be used to find an id or variant.
	/// </summary>
	public static string SHOES_1B_TITLE = "Brooklyn Banks";

	public static string SHOES_2A_TITLE = "Enigma Fossil";
	/// <summary>
	/// Same text as SHOES_1A_TITLE; the fields are separate, so renaming one does not rename the
	/// other.
	/// </summary>
	public static string SHOES_2B_TITLE = "Enigma Genesis";

	public static string SHOES_3A_TITLE = "Brooklyn Banks";
	public static string SHOES_3B_TITLE = "Enigma Fossil";

	public static string SHOES_4A_TITLE = "JIM Canvas";
	/// <summary>
	/// The B variants of ids 4, 7 and 8 share this same title.
	/// </summary>
	public static string SHOES_4B_TITLE = "JIM Plastic";

	public static string SHOES_5A_TITLE = "Prototype Bruiser";
	public static string SHOES_5B_TITLE = "Prototype";

	/// <summary>
	/// Both variants of id 6 share one title with 5B, so screens show the same words for different
	/// items here.
	/// </summary>
	public static string SHOES_6A_TITLE = "Prototype";
	public static string SHOES_6B_TITLE = "Prototype";

	public static string SHOES_7A_TITLE = "JIM Canvas";
	public static string SHOES_7B_TITLE = "JIM Plastic";

	public static string SHOES_8A_TITLE = "JIM Tennis";
	/// <summary>
	/// Last shoe pair, id 8; as with outfits, each id has exactly an A and a B field.
	/// </summary>
	public static string SHOES_8B_TITLE = "JIM Plastic";

    //BOARD
    //ID = 1-13
    public static string[] BOARD_TITLE = new string[] {
                                                        "Vallely Bolt", // id = 1
                                                        "BL Skull & Sword", // id = 2
                                                        "Graffiti Ripper", // id = 3
                                                        "Vallely OG Bolt", // id = 4
                                                        "Future Primitive", // id = 5
                                                        "Pool Light Ripper", // id = 6
                                                        "Hot Rod Flames", // id = 7
                                                        "Vallely Elephant", // id = 8
                                                        "BL Ripper", // id = 9
                                                        "Chin Skull", // id = 10
                                                        "SKULL & DAGGERS", // id = 11
                                                        "New School Ripper", // id = 12
                                                        "Vallely Elephant" // id = 13
                                                        };

	/// <summary>
	/// Parallel to BOARD_TITLE: 13 entries where index = id - 1, so board id 3 reads BOARD_TITLE[2]
	/// and BOARD_HOWTO[2], the Community Center hint. After the two default boards, locations give
	/// boards in pairs in LEVEL_TITLE order and the last location gives one. A new board needs an
	/// entry at the same position in both arrays, or the shorter one throws
	/// IndexOutOfRangeException for the new id. Location hints start with \n and the default
	/// entries do not, so only the hints are pushed down one line.
	/// </summary>
	public static string[] BOARD_HOWTO = new string[] 
    {
        "Unlocked by default", 
        "Unlocked by default", 

        "\nFind this board in the\nCommunity Center location.", 
        "\nFind this board in the\nCommunity Center location.", 

        "\nFind this board in the\nSunset Road Motel location.", 
        "\nFind this board in the\nSunset Road Motel location.", 

        "\nFind this board in the\nDowntown Plaza location.", 
        "\nFind this board in the\nDowntown Plaza location.", 

        "\nFind this board in the\nJunkyard location.", 
        "\nFind this board in the\nJunkyard location.", 

        "\nFind this board in the\nIndoor Skatepark location.", 
        "\nFind this board in the\nIndoor Skatepark location.", 

        "\nFind this board in the\nOceanside Vert Ramp location."
    }; // id = 13


    //TRUCK
    //ID = 1-5
    public static string[] TRUCK_TITLE = new string[] {
                                                        "Raw", // id = 1
                                                        "Mean Green", // id = 2
                                                        "Black Knight", // id = 3
                                                        "Blue Steel", // id = 4
                                                        "Mike V" // id = 5
                                                        };

	/// <summary>
	/// Five entries matching TRUCK_TITLE by position: id 1 is unlocked by default and ids 2 to 5
	/// come one each from the first four locations in LEVEL_TITLE order, so id 5 reads index 4, the
	/// Junkyard hint.
	/// </summary>
	public static string[] TRUCK_HOWTO = new string[] 
    {
        "Unlocked by default", 

        "\nFind those trucks in the\nCommunity Center location.", 
        "\nFind those trucks in the\nSunset Road Motel location.", 
        "\nFind those trucks in the\nDowntown Plaza location.", 
        "\nFind those trucks in the\nJunkyard location."        
    }; // id = 5

    //WHEEL
    //ID = 1-12
    public static string[] WHEEL_TITLE = new string[] {
                                                        "Oval Dragon", // id = 1
                                                        "Ripper", // id = 2
                                                        "BL Skull & Sword", // id = 3
                                                        "G-Bones", // id = 4
                                                        "Bombers", // id = 5
                                                        "BL Ripper", // id = 6
                                                        "Skull & Sword", // id = 7
                                                        "Rat Bones II", // id = 8
                                                        "BL Oval Dragon", // id = 9
                                                        "BowlRiders", // id = 10
                                                        "All Terrain", // id = 11
                                                        "MV Elephant" // id = 12
                                                        };

	/// <summary>
	/// Twelve entries matching WHEEL_TITLE by position: ids 1 to 3 are unlocked by default, ids 4
	/// to 7 come one per location from the first four locations, ids 8 and 9 from the fifth, and
	/// ids 10 to 12 from the sixth. Example: wheel id 9 reads index 8, the Indoor Skatepark hint.
	/// </summary>
	public static string[] WHEEL_HOWTO = new string[] 
    {
        "Unlocked by default", 
        "Unlocked by default", 
        "Unlocked by default", 

        "\nFind those wheels in the\nCommunity Center location.", 

        "\nFind those wheels in the\nSunset Road Motel location.", 
        "\nFind those wheels in the\nDowntown Plaza location.", 
        "\nFind those wheels in the\nJunkyard location.", 
        "\nFind those wheels in the\nIndoor Skatepark location.", 
        "\nFind those wheels in the\nIndoor Skatepark location.", 
        "\nFind those wheels in the\nOceanside Vert Ramp location.", 
        "\nFind those wheels in the\nOceanside Vert Ramp location.", 
        "\nFind those wheels in the\nOceanside Vert Ramp location." 
    }; // id = 12

    //LEVELS
    //ID = 1-6
    public static string[] LEVEL_TITLE = new string[] {
                                                        "Community Center",
                                                        "Sunset Road Motel",
                                                        "Downtown Plaza",
                                                        "Junkyard",
                                                        "Indoor Skatepark",
                                                        "Oceanside Vert Ramp"
                                                        };

    /// <summary>
    /// Six descriptions in LEVEL_TITLE order, so LEVEL_INFO[i] describes LEVEL_TITLE[i]; the
    /// hand-placed \n breaks give up to seven lines per entry, as in the first and fourth.
    /// </summary>
    public static string[] LEVEL_INFO = new string[]
    {
        "This spot was created by\nthe city in the 90'S and has\nbeen neglected recently.\nIt was customized by local\nskaters and features a\nplaza, playground area\nand Olympic pool. ",
        "This legendary motel has\nbeen a hotspot for skaters\nfor decades. The pool dried\nout a few years ago due to\na city water ban and has\nbeen ridden ever since.",
        "This modern urban park\nwas recently built in the\ndowntown district. It\nfeatures different plazas,\nan underground parking\nlot and a small pool area. ",
        "This hazardous location\nis located on a private\nproperty and has many\nwild and insane areas to\nride. Avoid obstacles while\nshredding on those piles\nof junk.",
        "This large indoor skating\nfacility features many\nramps and rails to ride on.\nIt's the perfect place to\npractice your skills on a\nrainy day.",
        "Along the Pacific Coast,\nthis massive super ramp is\npopular for hosting skate\ncompetition. Enjoy the\ngorgeous view while\ncatching some big air."
    };

    /// <summary>
    /// Each location has five goals, LEVEL1_TODO through LEVEL6_TODO in LEVEL_TITLE order, and
    /// position k in each matches ACHIEVEMENT_INFO[k]: minimum score, secret area, special trick,
    /// hidden items, combo score. The point figures are part of the text; this class holds no
    /// numeric value for them.
    /// </summary>
    public static string[] LEVEL1_TODO = new string[]                                                        
    {
    "REACH OVER 2000 PTS",
    "FIND THE OLYMPIC POOL",
    "GRIND ON THE SWING SET",
    "FIND ALL HIDDEN ITEMS",
    "EXECUTE A 500 PTS COMBO"
    };

    /// <summary>
    /// Second location's goals; the fourth goal, finding all hidden items, reads the same in all
    /// six lists.
    /// </summary>
    public static string[] LEVEL2_TODO = new string[]                                                        
    {
    "REACH OVER 3000 PTS",
    "FIND THE WAREHOUSE",
    "GRIND ON THE POOL SLIDE",
    "FIND ALL HIDDEN ITEMS",
    "EXECUTE A 1000 PTS COMBO"
    };

    /// <summary>
    /// Score and combo figures rise through the first four lists, 2000 to 5000 points and 500 to
    /// 2000 combo points, then drop back to 3000 and 1000 for the last two.
    /// </summary>
    public static string[] LEVEL3_TODO = new string[]                                                        
    {
    "REACH OVER 4500 PTS",
    "FIND THE HIDDEN RAMP",
    "GRIND ON THE POWER LINE",
    "FIND ALL HIDDEN ITEMS",
    "EXECUTE A 1500 PTS COMBO"
    };

    public static string[] LEVEL4_TODO = new string[]                                                        
    {
    "REACH OVER 5000 PTS",
    "FIND THE WAREHOUSE RAMP",
    "GRIND ON THE SEMI TRUCK",
    "FIND ALL HIDDEN ITEMS",
    "EXECUTE A 2000 PTS COMBO"
    };

    /// <summary>
    /// Fifth location's goals keep the five-slot order even though slots 1 and 2 describe landing
    /// and jumping goals instead of finding an area and grinding.
    /// </summary>
    public static string[] LEVEL5_TODO = new string[]                                                        
    {
    "REACH OVER 3000 PTS",
    "LAND IN THE DUMPSTER",
    "JUMP OVER THE MAILBOX",
    "FIND ALL HIDDEN ITEMS",
    "EXECUTE A 1000 PTS COMBO"
    };

    public static string[] LEVEL6_TODO = new string[]                                                        
    {
    "REACH OVER 3000 PTS",
    "PASS THROUGH THE RAMP",
    "GRIND OVER A RAMP GAP",
    "FIND ALL HIDDEN ITEMS",
    "EXECUTE A 1000 PTS COMBO"
    };   

    /// <summary>
    /// Unlock hints in LEVEL_TITLE order: the first location is open by default, each of the next
    /// three names the one before it and asks for 4 of its 5 achievements, and the last two point
    /// to a purchase instead. The trailing comma after the sixth entry is legal in a C# array
    /// initializer and adds no seventh element.
    /// </summary>
    public static string[] LEVEL_HOWTO = new string[]
    {
        "Unlocked by default",
        "\nComplete 4 of 5 achievements\nfrom the Community Center\nlocation to unlock the\nSunset Road Motel.",
        "\nComplete 4 of 5 achievements\nfrom the Sunset Road Motel\nlocation to unlock the\nDowntown Plaza.",
        "\nComplete 4 of 5 achievements\nfrom the Downtown Plaza\nlocation to unlock the\nJunkyard.",
        "\nPurchase the Indoor Skatepark\nlocation in the Skateshop.\nIt also includes new items\nand achievements to complete.",
        "\nPurchase the Indoor Skatepark\nlocation in the Skateshop for\nonly $0.99. It also includes new\nitems and achievements to complete.",
    };

    /// <summary>
    /// Unlike the other arrays these are identifier-style names with underscores, not display text;
    /// their order is the goal order of every LEVELn_TODO array, so both must be reordered
    /// together.
    /// </summary>
    public static string[] ACHIEVEMENT_INFO = new string[]
    {
        "Minimum_Score",
        "Secret_Area",
        "Special_Trick",
        "Find_All_HiddenItems",
        "Minimum_ComboScore"
    };

    /// <summary>
    /// Eight one-line tips with no \n breaks, each starting with "TIP: "; valid indexes are 0 to 7.
    /// </summary>
    public static string[] TIPS_STRING = new string[]
    {
        "TIP: TRY TO EXECUTE COMBOS TO MULTIPLY YOUR POINTS",
        "TIP: ADJUST YOUR CONTROLS IN THE OPTION MENU",
        "TIP: CHECK OUT THE TRICK LIST TO LEARN NEW MOVES",
        "TIP: CHAIN TRICKS USING GRINDS OR MANUALS FOR COMBOS",
        "TIP: BUY ADDITIONAL EXPERIENCE TO PROGRESS FASTER",
        "TIP: COMPLETE ACHIEVEMENTS TO UNLOCK NEW ITEMS",
        "TIP: SHARE YOUR HIGH SCORES ON FACEBOOK OR TWITTER",
        "TIP: UPGRADE YOUR SKATER TO ACHIEVE HIGHER SCORES"
    };

    // SHARED LABEL
    public static string RETURN_TEXT = "RETURN";
    /// <summary>
    /// Shared labels are uppercase single-line headings and button texts without leading newlines,
    /// unlike the popup bodies below.
    /// </summary>
    public static string ERASE_TITLE = "ERASE PROFILE";
    public static string RESET_TITLE = "RESET DATA";
    public static string ACHIEVEMENT_TEXT = "ACHIEVEMENTS";
    public static string HOWTO_TEXT = "HOW TO UNLOCK";
    public static string BUY_EXP_TITLE = "BUY EXPERIENCE";
    public static string ITEM_PURCHASE_TITLE = "PURCHASE ITEMS";
    public static string PURCHASE_TITLE = "PURCHASE";
    public static string MM_CONNECTION_TITLE = "CONNECTION TYPE";
    public static string MM_SESSION_TITLE = "SESSION SETTINGS";
    public static string COMBO_TEXT = "COMBO";
    public static string CAREER_TEXT = "CAREER";
    public static string LOCK_TEXT = "LOCKED";
    public static string WARNING_TEXT = "WARNING";
    public static string PROFILE_TITLE_TEXT = "SELECT A PROFILE";
    public static string PROFILE_DETAIL_TEXT = "PROFILE DETAILS";
    public static string HELP_TEXT = "HELP";
    public static string SUCCESSFUL_TEXT = "SUCCESSFUL";
    public static string FAILED_TEXT = "FAILED";
    public static string CONFIRM_TITLE = "CONFIRM";
    public static string LB_TITLE = "LEADERBOARDS";
    public static string BEST_COMBO_TEXT = "BEST COMBOS";
    public static string TOTAL_CAREER_TEXT = "CAREER TOTAL";
    public static string TIPS_TITLE = "TIPS";
    public static string TUTORIAL_TITLE = "TUTORIAL";
    public static string IMPORTANT_TITLE = "IMPORTANT";
    public static string OPTION_TITLE = "OPTIONS";

    // SHOW POPUP
    public static string ARE_YOU_SURE = "\nYou will lose all game\nprogress.\n\nAre you sure?";
    /// <summary>
    /// Every popup body in this group begins with \n, leaving an empty first line above the text,
    /// and uses \n\n where a blank line should separate the message from its question, as in the
    /// erase warning just above.
    /// </summary>
    public static string NOT_VALID_NAME = "\nNot a valid name.\n\nPlease try again!";
    public static string OPTION_CANCEL = "\nReturn and discard changes?";
    public static string CHARACTER_LOCKED = "\nThis character is locked.\n\nPlease change your selection.";
    public static string EMPTY_EXP = "\nYou don't have enough\nexperience points available.\n\nWould you like to buy more?";
    public static string OPEN_URL = "\nLeave the game and\nlaunch browser?";
    public static string TUTORIAL_START = "\nWould you like to complete this\ntutorial to learn the basics?";
    public static string NEW_PROFILE = "\nEnter your name to create a profile.";
    public static string CONNECTING_WAIT = "\nWaiting for connection...\nplease wait";
    public static string EMAIL_WARNING = "\nGo to your device settings to\nconfigure an email account.";
    /// <summary>
    /// Same question as the erase warning above but worded for a single profile's data; both are
    /// separate strings.
    /// </summary>
    public static string RESET_DATA = "\nAll game progress for this\nprofile will be lost.\n\nAre you sure?";
    public static string LOCKED_INFO = "\nThis item is locked.\nplease change your selection.";
    public static string QUALITY_WARNING = "\nQuality settings are adjusted\nautomatically based on your\ndevice performance.";
    public static string FB_POST_DONE = "\nResults successfully\nposted on Facebook.";
    public static string TW_POST_DONE = "\nResults successfully\nposted on Twitter.";
    public static string EMAIL_SENT = "\nEmail sent successfully!";
    public static string FB_POST_FAILED = "\nFacebook post failed!";
    public static string TW_POST_FAILED = "\nTwitter post failed!";
    public static string UNABLE_TO_CONNECT = "\nUnable to connect.\n\nWould you like to try again?";
    public static string UPGRADING_INFO = "\nPlease confirm or cancel\nyour upgrades applied before\ncontinuing";
    public static string ONPURCHASE_ITEM = "\nAre you sure you want\nto purchase this item?";
    public static string AUTO_SUBMIT = "\nWould you like to\nsubmit your score?";
    /// <summary>
    /// The 35 figure is literal text, not a format slot, so string.Format cannot change it.
    /// </summary>
    public static string SESSION_INFO = "\nSHARE YOUR SCORE BY EMAIL,\nFACEBOOK OR TWITTER TO GET\nA 35 EXP REWARD!";
    public static string TUTORIAL_INFO = "\nWould you like to complete the\ntutorial to learn the basics?";
    public static string MM_TIPS_INFO = "\nHost a multiplayer session\nwith the device with the\nlatest iOS version for\nbetter compatibility";
    public static string IN_APP_ERROR = "\nUnable to process.\nTry again later";
    public static string INVALID_APP = "\nLicensing Failed\nMake sure you are connected\nand launch the game again";
    public static string QUIT_APP = "\nDo you really want\nto quit the game?";
    public static string CONNECTION_ERROR = "\nNetwork connection error\nplease try later";
    public static string INTERNET_PERMISSION = "\nSubmit my scores\nautomatically to the\nleaderboard?";

    // GIFT LABELS
    public static string EXPERIENCE_POINTS = "\n XXX EXPERIENCE POINTS HAVE \nBEEN ADDED TO YOUR PROFILE";
    /// <summary>
    /// The experience message above holds the literal token XXX, not a {0} slot, so string.Format
    /// leaves it unchanged and a count can only appear by replacing that token in the text. The
    /// unlock and purchase messages below carry no slot at all.
    /// </summary>
    public static string UNLIMITED_XP_POINTS = "\nUNLIMITED EXPERIENCE POINTS \nHAVE BEEN ADDED TO \nYOUR PROFILE";
    public static string UNLOCKED_INDOOR_SKATEPARK_LOCATION = "\nYOU UNLOCKED THE \nINDOOR SKATEPARK LOCATION";
    public static string UNLOCKED_OCEAN_SIDE_VERT_RAMP_LOCATION = "\nYOU UNLOCKED THE \nOCEAN SIDE VERT RAMP LOCATION";
    public static string UNLOCKED_ALL_REGULAR_LOCATION = "\nYOU UNLOCKED ALL \nREGULAR LOCATIONS";
    public static string LITE_TO_FULL = "\nYOU UPGRADED \nTO THE FULL VERSION";
    public static string IAP_RESTORED = "\nIN APP PURCHASE \nRESTORED SUCCESSFULLY";
    public static string IAP_SUCCESS = "\nPurchase was successful. \n\nYour profile has \nbeen updated.";

    // REWARD PROMPT
    public static string REWARD_POPUP_BODY = "WOULD YOU LIKE TO WATCH \nA SHORT VIDEO TO EARN \nFREE CASH? \n\nREWARD: ${0}";
    /// <summary>
    /// The reward body above is a string.Format template: "${0}" puts a literal dollar sign before
    /// argument 0, so string.Format(REWARD_POPUP_BODY, 50) ends with "REWARD: $50". Braces are
    /// special in format strings, so any literal brace added to it must be doubled.
    /// </summary>
    public static string REWARD_POPUP_TITLE = "REWARDS";
    /// <summary>
    /// The field after this one uses the same "${0}" slot, so formatting
    /// popup_experience_points_text with 100 yields a line break followed by " $100 POINTS HAVE".
    /// </summary>
    public static string REWARD_VIDEO_FAIL = "\nNO VIDEO AVAILABLE.";

    //Reward popup message
    public static string popup_experience_points_text = "\n ${0} POINTS HAVE\nBEEN ADDED TO YOUR PROFILE";

}
