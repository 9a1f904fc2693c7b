/*
 * Maps a fixed list of achievement name strings to numeric strings and logs the mapped value for
 * each name it recognises. A single instance is created on first access through current.
 * HandleXboxAchievement asks the private lookup for the name and acts only when the lookup finds a
 * match.
 */
using UnityEngine;

public class XBoxAchievements
{
    /// <summary>
    /// Null until current is first read or given a non-null value.
    /// </summary>
    private static XBoxAchievements _current;
    public static XBoxAchievements current
    {
        get
        {
            // Created lazily, so reading current never returns null.
            if (_current == null)
            {
                _current = new XBoxAchievements();
            }

            return _current;
        }

        set
        {
            // A null assignment is ignored and the existing instance stays.
            if (value != null)
            {
                _current = value;
            }
        }
    }

    /// <summary>
    /// Known names log their mapped number, while an unmatched one produces no output at all; for
    /// example, the CASTLE_01 entry logs "HandleXboxAchievement: 50".
    /// </summary>
    public void HandleXboxAchievement(string _id) {
        string XBoxAchievmentId = GetXboxAchievmentIdFromString(_id);
        if (XBoxAchievmentId != "") {
            Debug.Log("HandleXboxAchievement: " + XBoxAchievmentId);
        }
    }

    /// <summary>
    /// Matches by exact, case-sensitive comparison of the whole string, and a null or unlisted name
    /// falls through to default. Each listed name returns a distinct value, counting from "1" to
    /// "100" in the order the cases are written.
    /// </summary>
    private string GetXboxAchievmentIdFromString(string _id) {
        switch (_id) {
            // The first entries rise with their suffix: BLOOD_SUCKING_01 is "1" and
            // BLOOD_SUCKING_100 is "3".
            case "BROCULA_BLOOD_SUCKING_01":
                return "1";
            case "BROCULA_BLOOD_SUCKING_10":
                return "2";
            case "BROCULA_BLOOD_SUCKING_100":
                return "3";
            case "BROCULA_DUNGEON_1":
                return "4";
            case "BROCULA_DUNGEON_10":
                return "5";
            case "BROCULA_DUNGEON_50":
                return "6";
            case "BROCULA_DUNGEON_100":
                return "7";
            case "BROCULA_CHICKEN_THROWING":
                return "8";
            case "BROCULA_CAUGHT_FISH":
                return "9";
            case "BROCULA_TRASH_EXPLORER":
                return "10";
            case "BROCULA_SPEND_TIME_MAIN_MENU":
                return "11";
            case "BROCULA_RESTAURANT_BEST":
                return "12";
            case "BROCULA_COFFEE_SHOP_BEST":
                return "13";
            case "BROCULA_GARAGE_BEST":
                return "14";
            case "BROCULA_RESTAURANT_3_STAR":
                return "15";
            case "BROCULA_COFFEE_SHOP_3_STAR":
                return "16";
            case "BROCULA_GARAGE_3_STAR":
                return "17";
            case "BROCULA_RESTAURANT_FIRST_TRY":
                return "18";
            case "BROCULA_COFFEE_SHOP_FIRST_TRY":
                return "19";
            case "BROCULA_GARAGE_FIRST_TRY":
                return "20";
            case "BROCULA_MONEY_EARNED_10000":
                return "21";
            case "BROCULA_CUSTOMER_COUNT_500":
                return "22";
            case "BROCULA_FULL_TIME_PART_TIMER":
                return "23";
            case "BROCULA_PART_TIMER":
                return "24";
            case "BROCULA_COFFEE_SHOP_01":
                return "25";
            case "BROCULA_GARAGE_01":
                return "26";
            case "BROCULA_CURIOUS_FARMER":
                return "27";
            case "BROCULA_CABBAGE_FARMER":
                return "28";
            case "BROCULA_PUMPKIN_FARMER":
                return "29";
            case "BROCULA_WATERMELON_FARMER":
                return "30";
            case "BROCULA_RADISH_FARMER":
                return "31";
            case "BROCULA_CARROT_FARMER":
                return "32";
            case "BROCULA_GRAPE_FARMER":
                return "33";
            case "BROCULA_WHEAT_FARMER":
                return "34";
            case "BROCULA_ONION_FARMER":
                return "35";
            case "BROCULA_TALKEDTOWITCH":
                return "36";
            case "BROCULA_TALKEDTOBUTCHER":
                return "37";
            case "BROCULA_TALKEDTOLIBRARIAN":
                return "38";
            case "BROCULA_TALKEDTOFARMER":
                return "39";
            case "BROCULA_TALKEDTOMAYOR":
                return "40";
            case "BROCULA_TALK_OF_THE_TOWN":
                return "41";
            // Numbers follow listing order, not the suffix: FISHING_03 gives "42" while FISHING_01
            // gives "44". The CASTLE, WOODCUTTER, CATFEEDER and SERMON entries run the same way,
            // so no number can be worked out from a name.
            case "BROCULA_FISHING_03":
                return "42";
            case "BROCULA_FISHING_02":
                return "43";
            case "BROCULA_FISHING_01":
                return "44";
            case "BROCULA_CHURCH_01":
                return "45";
            case "BROCULA_DEAD_OR_ALIVE":
                return "46";
            case "BROCULA_CASTLE_04":
                return "47";
            case "BROCULA_CASTLE_03":
                return "48";
            case "BROCULA_CASTLE_02":
                return "49";
            case "BROCULA_CASTLE_01":
                return "50";
            case "BROCULA_WOODCUTTER_04":
                return "51";
            case "BROCULA_WOODCUTTER_03":
                return "52";
            case "BROCULA_WOODCUTTER_02":
                return "53";
            case "BROCULA_WOODCUTTER_01":
                return "54";
            case "BROCULA_CATFEEDER_04":
                return "55";
            case "BROCULA_CATFEEDER_03":
                return "56";
            case "BROCULA_CATFEEDER_02":
                return "57";
            case "BROCULA_CATFEEDER_01":
                return "58";
            case "BROCULA_PRO_FARMER":
                return "59";
            case "BROCULA_CABBAGE_HARVESTER":
                return "60";
            case "BROCULA_PUMPKIN_HARVESTER":
                return "61";
            case "BROCULA_WATERMELON_HARVESTER":
                return "62";
            case "BROCULA_RADISH_HARVESTER":
                return "63";
            case "BROCULA_CARROT_HARVESTER":
                return "64";
            case "BROCULA_GRAPE_HARVESTER":
                return "65";
            case "BROCULA_WHEAT_HARVESTER":
                return "66";
            case "BROCULA_ONION_HARVESTER":
                return "67";
            case "BROCULA_BOX_DEPOSIT_01":
                return "68";
            case "BROCULA_BOX_DEPOSIT_10":
                return "69";
            case "BROCULA_BOX_DEPOSIT_30":
                return "70";
            case "BROCULA_SERMON_100":
                return "71";
            case "BROCULA_SERMON_50":
                return "72";
            case "BROCULA_SERMON_25":
                return "73";
            case "BROCULA_SERMON_10":
                return "74";
            case "BROCULA_SERMON_5":
                return "75";
            case "BROCULA_SERMON_1":
                return "76";
            // MONEY_EARNED_1000000 maps to "77" while MONEY_EARNED_10000 maps to "21", as the two
            // sit far apart in the list.
            case "BROCULA_MONEY_EARNED_1000000":
                return "77";
            // Day thresholds are out of order too: DAY_100 is "78", DAY_1000 "79", DAY_10 "80" and
            // DAY_50 "81".
            case "BROCULA_DAY_100":
                return "78";
            case "BROCULA_DAY_1000":
                return "79";
            case "BROCULA_DAY_10":
                return "80";
            case "BROCULA_DAY_50":
                return "81";
            case "BROCULA_BEE_KILLER":
                return "82";
            case "BROCULA_SLIME_KILLER":
                return "83";
            case "BROCULA_MONSTER_KILLER":
                return "84";
            // Unlike the sermon entries, the egg deposit entries rise with their suffix:
            // EGG_DEPOSIT_1 is "85" and EGG_DEPOSIT_100 is "88".
            case "BROCULA_EGG_DEPOSIT_1":
                return "85";
            case "BROCULA_EGG_DEPOSIT_10":
                return "86";
            case "BROCULA_EGG_DEPOSIT_20":
                return "87";
            case "BROCULA_EGG_DEPOSIT_100":
                return "88";
            case "BROCULA_HOME_OWNER_PERMIT":
                return "89";
            case "BROCULA_WORK_PERMIT":
                return "90";
            case "BROCULA_FARMERS_PERMIT":
                return "91";
            case "BROCULA_HUNTERS_PERMIT":
                return "92";
            case "BROCULA_BOOK_SELLER_PERMIT":
                return "93";
            // END_GAME is "94", and the six fish species after it take "95" to "100", the highest
            // value returned.
            case "BROCULA_END_GAME":
                return "94";
            case "BROCULA_FISHING_ANCHOVY":
                return "95";
            case "BROCULA_FISHING_BREAM":
                return "96";
            case "BROCULA_FISHING_GOLD_CRUCIAN":
                return "97";
            case "BROCULA_FISHING_SARDINE":
                return "98";
            case "BROCULA_FISHING_CARP":
                return "99";
            case "BROCULA_FISHING_SILVER_CRUCIAN":
                return "100";
            // Any name not listed above ends here and returns the miss value that
            // HandleXboxAchievement tests for.
            default:
                return "";
        }
    }
}
