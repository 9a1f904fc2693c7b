using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// Small jobs' rules, one test a job: achievements (J44).
public class SmallJobTests : EngineTest
{

    [Fact]
    public void A_first_three_star_coffee_shift_unlocks_the_coffee_shops_first_try()
    {
        Steamworks.SteamUserStats.Achievements.Clear();
        AchievementTracker tracker = null;
        EngineHost.Build(() => tracker = Add<AchievementTracker>("Achievements"));
        EngineHost.Step();
        tracker.HandleWork("Coffee Shop", 3, 4, 30);
        var got = Steamworks.SteamUserStats.Achievements.Keys.OrderBy(k => k);
        Assert.Equal(new[] { "BROCULA_COFFEE_SHOP_01", "BROCULA_COFFEE_SHOP_FIRST_TRY" }, got);
    }
}
