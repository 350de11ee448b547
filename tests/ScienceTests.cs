/*
 * Runs the science (tech) feature through the live game: it boots a seeded game, opens the science
 * popup and the science screen through their buttons, and presses buy buttons. It then checks the
 * science spent, the score gained, the animator flags and the colours of the links between techs.
 * Helpers find the single popup item or screen button for a tech, click only when a player could,
 * and build small hand-made trees to test tree rules in isolation. Each test calls TestGame.Boot
 * first, which resets the shared statics and seeds both random generators. Later steps inside a
 * test rely on purchases made by earlier ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScienceTests
{
    /// <summary>A touch on a UI button, which Unity ignores when the button is disabled or not interactable.</summary>
    static void Click(Button b)
    {
        // Unlike TestGame.Press, which fails the test when the button cannot be pressed, this
        // silently does nothing if any of the three checks fails, so tests can show that a
        // disabled button refuses a touch.
        if (b.enabled && b.interactable && b.gameObject.activeInHierarchy) b.onClick.Invoke();
    }

    static WorldScienceButton Popup(Tech tech)
    {
        // Single throws when no item or more than one item wraps the tech, so every lookup also
        // asserts that the tech appears exactly once in the popup.
        return Object.FindObjectsOfType<WorldScienceButton>().Single(b => b.tech.tech == tech);
    }

    static BuyTechButton Screen(Tech tech)
    {
        // Same one-match rule for the science screen, whose buttons hold the Tech directly rather
        // than a LinkedTech.
        return Object.FindObjectsOfType<BuyTechButton>().Single(b => b.tech == tech);
    }

    /// <summary>The HUD's science button pressed.</summary>
    static void OpenPopup()
    {
        TestGame.Press("HUD/Science");
        Engine.Step();
    }

    static bool CameraOn(Tech tech)
    {
        // Plays up to 300 frames until the camera is within 0.2 units of the tech's popup item.
        // Converting to Vector2 drops z, so camera depth is ignored. Returns false if the camera
        // never gets there.
        return Host.RunUntil(() => Vector2.Distance(Camera.main.transform.position, Popup(tech).transform.position) < 0.2f, 300);
    }

    static Tech T(string name, int level = 0)
    {
        // An in-memory Tech with only its name and level set, for trees built by hand.
        Tech t = ScriptableObject.CreateInstance<Tech>();
        t.Name = name;
        t.Level = level;
        return t;
    }

    static LinkedTech L(Tech tech, int rank, Tech needed1 = null, Tech needed2 = null)
    {
        // NeededTech1 and NeededTech2 are the prerequisites that CanPlayerBuyThisTech checks, as
        // PrerequisitesGateBuying shows.
        return new LinkedTech { tech = tech, Rank = rank, NeededTech1 = needed1, NeededTech2 = needed2 };
    }

    /// <summary>A tree generator holding the given tree, started (it is the Instance) without generating.</summary>
    static TechTreeGenerator Tree(params LinkedTech[] techs)
    {
        TechTreeGenerator gen = new GameObject("Tree").AddComponent<TechTreeGenerator>();
        gen.LinkedTechs = techs.ToList();
        Engine.Step();
        return gen;
    }

    [Fact]
    public void Science()
    {
        // Seed 3 fixes every random draw, including the tree shuffle that Boot reseeds, so the
        // tree looks the same on every run.
        TestGame.Boot(3);
        Player human = TestGame.Start(TestGame.Lineup("Empire", "Pirates")).ActivePlayer;
        List<LinkedTech> tree = TechTreeGenerator.Instance.LinkedTechs;
        human.CurrentScience = 50;
        Rect bounds = CameraManager.Instance.Boundaries;

        // The popup: one column per rank, the camera on the first buyable tech.
        OpenPopup();
        WorldScienceButton[] items = Object.FindObjectsOfType<WorldScienceButton>();
        Assert.Equal(tree.Count, items.Length);
        // Groups popup items by rank, and Single inside each group asserts that all items of one
        // rank share one x position, giving one x per column.
        List<float> columns = items.GroupBy(i => i.tech.Rank).Select(g => g.Select(i => i.transform.position.x).Distinct().Single()).ToList();
        // Ranks run from 0 to GetMaxRank(), so the count of distinct x values must equal max + 1;
        // two ranks sharing a column would lower the count.
        Assert.Equal(TechTreeGenerator.Instance.GetMaxRank() + 1, columns.Distinct().Count());
        Assert.True(CameraOn(human.GetFirstBuyableTech()));

        // Buying a rank-0 tech pays, learns and scores it, unlocks the tech after it and whitens their link.
        LinkedTech next = tree.First(l => l.Rank == 1 && l.NeededTech2 == null);
        Tech first = next.NeededTech1;
        Assert.True(Popup(next.tech).animator.GetBool("locked"));
        Assert.False(Popup(next.tech).buyButton.interactable);
        int score = human.CurrentScore;
        TestGame.Press(Popup(first).buyButton.gameObject);
        Assert.True(human.HasTech(first));
        // Science drops by the level's cost. TechCostGrowsWithLevel shows level 0 costing 3 with a
        // null player, which would leave 47 of the 50.
        Assert.Equal(50 - GAMEPLAY_VARIABLES.GET_TECH_COST(first.Level, human).Cost, human.CurrentScience);
        // Score rises by (level + 1) * 10, for example 10 for a level 0 tech and 30 for level 2.
        Assert.Equal(score + (first.Level + 1) * 10, human.CurrentScore);
        Assert.True(Popup(first).animator.GetBool("owned"));
        Assert.False(Popup(next.tech).animator.GetBool("locked"));
        LineRenderer link = GameScene.SciencePopup.GetComponentsInChildren<LineRenderer>()
            .Single(l => l.GetPosition(0) == Popup(next.tech).transform.position && l.GetPosition(1) == Popup(first).transform.position);
        Assert.Equal(new Color(1, 1, 1, 0.5f), link.startColor);
        TestGame.Press(Popup(next.tech).buyButton.gameObject);
        Assert.True(human.HasTech(next.tech));
        // Once both ends are owned, the link's end colour is the human race's ColorA.
        link = GameScene.SciencePopup.GetComponentsInChildren<LineRenderer>().Single(l => l.GetPosition(0) == Popup(next.tech).transform.position);
        Assert.Equal(human.playerInfo.ChosenRace.ColorA, link.endColor);

        // A touch on empty space closes it and gives the camera back its bounds.
        TestGame.Touch(new Vector3(-50, -50, 0));
        Assert.False(GameScene.SciencePopup.gameObject.activeSelf);
        Assert.Equal(bounds, CameraManager.Instance.Boundaries);

        // A later turn: opened again, it offers every tech the rules allow; NAV bought with its bonus tech ASTRONAV; Escape closes it.
        TestGame.Press("HUD/EndTurn");
        // Ends the human turn and lets up to 3000 frames pass while the AI players move.
        Assert.True(Host.RunUntil(() => Flow.Instance.HumanTurn, 3000));
        LinkedTech nav = tree.Single(l => l.tech.Name == "NAV");
        // Both NAV prerequisites are learned directly, so no science is spent on them.
        human.LearnTech(nav.NeededTech1);
        human.LearnTech(nav.NeededTech2);
        Assert.False(human.HasTech("ASTRONAV"));
        human.CurrentScience = 50;
        OpenPopup();
        items = Object.FindObjectsOfType<WorldScienceButton>();
        // For each item, the buy button is interactable exactly when the tech is unowned and the
        // tree allows the human to buy it.
        Assert.All(items, i => Assert.Equal(!human.HasTech(i.tech.tech) && TechTreeGenerator.Instance.CanPlayerBuyThisTech(i.tech.tech, human), i.buyButton.interactable));
        TestGame.Press(Popup(nav.tech).buyButton.gameObject);
        // ASTRONAV is gained without being bought, as the bonus of NAV, in the way
        // BonusChainsThatLoopEnd traces bonus chains.
        Assert.True(human.HasTech("NAV") && human.HasTech("ASTRONAV"));
        TestGame.Key(KeyCode.Escape);
        Assert.False(GameScene.SciencePopup.gameObject.activeSelf);
        Assert.Equal(bounds, CameraManager.Instance.Boundaries);

        // The science screen, from the modules list's Science button (no module learned): a tech bought for its price, no score.
        human.LearnedTechs.RemoveAll(t => t is ShipModule);
        human.CurrentScience = 10;
        // Reaches the Science button the way a player would: touch the fleet, then upgrade, then a
        // ship slot, then the modules list.
        TestGame.Touch(human.OwnedFleets[0].transform.position);
        TestGame.Press(Object.FindObjectOfType<FleetInterface>().UpgradeButton);
        TestGame.Press(Object.FindObjectOfType<ShipSlotButton>().gameObject);
        TestGame.Press(Object.FindObjectOfType<ModulesListLayout>().ScienceButton);
        Engine.Step();
        // Once the science screen is open, no UpgradeManager remains in the scene.
        Assert.Null(Object.FindObjectOfType<UpgradeManager>());
        Assert.Equal(tree.Count, Object.FindObjectsOfType<BuyTechButton>().Length);
        // The first tech in tree order that is unowned and allowed by the tree.
        Tech bought = tree.First(l => !human.HasTech(l.tech) && TechTreeGenerator.Instance.CanPlayerBuyThisTech(l.tech, human)).tech;
        int cost = GAMEPLAY_VARIABLES.GET_TECH_COST(bought.Level, human).Cost;
        // The price tag shows the cost as a plain integer, for example "3" for a level 0 tech.
        Assert.Equal(cost.ToString(), Screen(bought).GetComponentInChildren<PriceTag>().GetComponentInChildren<Text>().text);
        score = human.CurrentScore;
        TestGame.Press(Screen(bought).gameObject);
        Assert.True(human.HasTech(bought));
        Assert.Equal(10 - cost, human.CurrentScience);
        // Unlike a purchase in the popup, a purchase on the screen leaves the score unchanged.
        Assert.Equal(score, human.CurrentScore);
        Assert.True(Screen(bought).GetComponent<Animator>().GetBool("Bought"));
        TestGame.Key(KeyCode.Escape);
        Assert.False(GameScene.ScienceScreen.gameObject.activeSelf);
    }

    [Fact]
    public void ShortcutFocusesTheIncomeTech()
    {
        TestGame.Boot(3);
        Player human = TestGame.Start(TestGame.Lineup("Empire", "Pirates")).ActivePlayer;
        // The first tech of the deepest column, so focusing it moves the camera far from where the
        // popup would otherwise open.
        Tech deep = TechTreeGenerator.Instance.GetTechsAtRank(TechTreeGenerator.Instance.GetMaxRank())[0].tech;
        // An income button of the planet panel whose slot needs that tech.
        IncomeButton income = new GameObject("IncomeButton").AddComponent<IncomeButton>();
        income.techNeeded = new GameObject("TechNeeded", typeof(Image));
        income.techNeeded.transform.SetParent(income.transform, false);
        // The click below finds a Button on techNeeded, which was created with only an Image, so
        // that Button comes from this call.
        GameScene.ScienceShortcut(income.techNeeded);
        income.res = new UnlockableResource { TechToUnlock = deep };

        Click(income.techNeeded.GetComponent<Button>());
        Engine.Step();
        Assert.True(GameScene.SciencePopup.gameObject.activeSelf);
        Assert.True(CameraOn(deep));
        GameScene.SciencePopup.gameObject.SetActive(false);
        // Hiding the popup must clear the static TechToFocus; otherwise a later plain open would
        // jump to this tech again.
        Assert.Null(WorldSciencePopupLayout.TechToFocus);
    }

    [Fact]
    public void LockedOrUnaffordableTechsAreNotBought()
    {
        TestGame.Boot(3);
        Player human = TestGame.Start(TestGame.Lineup("Empire", "Pirates")).ActivePlayer;
        // The first tech of rank 1, whose prerequisite is not yet owned, so it is locked.
        LinkedTech locked = TechTreeGenerator.Instance.GetTechsAtRank(1)[0];
        Tech cheap = locked.NeededTech1;
        human.CurrentScience = 100;
        OpenPopup();
        // The screen is opened next to the popup so that both purchase paths can be tried on the
        // same tech.
        GameScene.ScienceScreen.gameObject.SetActive(true);
        Engine.Step();
        // Click is used instead of Press because these buttons are expected to be off, and Press
        // would fail its assertion.
        Click(Popup(locked.tech).buyButton);
        Click(Screen(locked.tech).GetComponent<Button>());
        Assert.False(human.HasTech(locked.tech));

        // Without science the buttons are off, and a stale touch is refused too.
        human.CurrentScience = 0;
        // Science was changed directly with no event, so both views' availability is recomputed by
        // hand.
        Popup(cheap).checkAvailability();
        Screen(cheap).TestAvailability();
        Assert.True(Popup(cheap).animator.GetBool("nomoney"));
        Assert.False(Screen(cheap).GetComponent<Button>().interactable);
        // Calling the handlers directly bypasses the interactable flag, like a touch that lands
        // before the buttons refresh. The purchase must still be refused and no science taken.
        Popup(cheap).OnTouch();
        Screen(cheap).BuyTech();
        Assert.False(human.HasTech(cheap));
        Assert.Equal(0, human.CurrentScience);
    }

    [Fact]
    public void TechVpScoresDouble()
    {
        TestGame.Boot(3);
        // Raises the player rank to the first science unlock level, which the Single lookup below
        // needs to find TECHVP in the tree.
        MetagameManager.SetPlayerRank(GAMEPLAY_VARIABLES.SCIENCE_UNLOCK_LEVELS[0]);
        Player human = TestGame.Start(TestGame.Lineup("Empire", "Pirates")).ActivePlayer;
        LinkedTech vp = TechTreeGenerator.Instance.LinkedTechs.Single(l => l.tech.Name == "TECHVP");
        human.LearnTech(vp.NeededTech1);
        human.LearnTech(vp.NeededTech2);
        human.CurrentScience = 100;
        int score = human.CurrentScore;
        OpenPopup();
        Click(Popup(vp.tech).buyButton);
        // TECHVP counts its level twice: (2 * level + 1) * 10, for example 50 at level 2, where
        // another tech would give 30.
        Assert.Equal(score + (2 * vp.tech.Level + 1) * 10, human.CurrentScore);
    }

    [Fact]
    public void TreeColumns()
    {
        // Collects the distinct numbers of optional techs kept across the six seeds.
        HashSet<int> optionalCounts = new HashSet<int>();
        for (int seed = 1; seed <= 6; seed++)
        {
            TestGame.Boot(seed);
            ScienceManager science = new GameObject("Science").AddComponent<ScienceManager>();
            science.TECH_BANK = Data.TechBank;
            // Odd seeds use unlock level 1 and even seeds use level 0.
            science.UnlockLevel = seed % 2;
            TechTreeGenerator gen = Tree();
            List<LinkedTech> tree = gen.LinkedTechs;

            // Every levelled, non-optional tech within the unlock level, and no other non-optional one.
            Assert.Equal(Data.TechBank.TECHS.Where(t => t.Level >= 0 && !t.OptionalTech && t.UnlockLevel <= science.UnlockLevel).OrderBy(t => t.Name),
                tree.Select(l => l.tech).Where(t => !t.OptionalTech).OrderBy(t => t.Name));
            Assert.DoesNotContain(tree, l => l.tech.Level < 0 || l.tech.UnlockLevel > science.UnlockLevel);
            optionalCounts.Add(tree.Count(l => l.tech.OptionalTech));

            for (int rank = 0; rank <= gen.GetMaxRank(); rank++)
            {
                List<LinkedTech> column = gen.GetTechsAtRank(rank);
                // Every column except the last holds at least two techs.
                if (rank < gen.GetMaxRank()) Assert.True(column.Count >= 2);
                // Heights inside a column run 0, 1, 2, … in list order, with no gaps.
                Assert.Equal(Enumerable.Range(0, column.Count), column.Select(l => l.Height));
                foreach (LinkedTech l in column)
                {
                    if (rank == 0)
                    {
                        // Techs at rank 0 have no prerequisites.
                        Assert.True(l.NeededTech1 == null && l.NeededTech2 == null);
                        continue;
                    }
                    Assert.NotNull(l.NeededTech1);
                    foreach (Tech needed in new[] { l.NeededTech1, l.NeededTech2 }.Where(t => t != null))
                    {
                        LinkedTech before = tree.Single(o => o.tech == needed);
                        Assert.Equal(rank - 1, before.Rank);
                        // Each prerequisite sits in the previous column and at most one row above
                        // or below.
                        Assert.True(Mathf.Abs(before.Height - l.Height) <= 1);
                    }
                }
            }
        }
        // Optional techs are kept only some of the time.
        Assert.True(optionalCounts.Count > 1);
    }

    [Fact]
    public void TechCostGrowsWithLevel()
    {
        // The costs follow (l + 2)(l + 3) / 2: for l = 2 that is 4 * 5 / 2 = 10.
        Assert.Equal(new[] { 3, 6, 10, 15, 21 }, Enumerable.Range(0, 5).Select(l => GAMEPLAY_VARIABLES.GET_TECH_COST(l, null).Cost));
        Assert.Equal(ResourceType.Science, GAMEPLAY_VARIABLES.GET_TECH_COST(2, null).Type);
    }

    [Fact]
    public void PrerequisitesGateBuying()
    {
        TestGame.Boot();
        // Two roots A and B. ONE needs A, and TWO needs both A and B. OUTSIDE is never put in the
        // tree.
        Tech a = T("A"), b = T("B"), one = T("ONE", 1), two = T("TWO", 1), outside = T("OUTSIDE");
        TechTreeGenerator gen = Tree(L(a, 0), L(b, 0), L(one, 1, a), L(two, 1, a, b));
        Player p = new GameObject("Player").AddComponent<Player>();

        Assert.True(gen.CanPlayerBuyThisTech(a, p));
        Assert.False(gen.CanPlayerBuyThisTech(one, p));
        p.LearnTech(a);
        Assert.True(gen.CanPlayerBuyThisTech(one, p));
        Assert.False(gen.CanPlayerBuyThisTech(two, p));
        p.LearnTech(b);
        Assert.True(gen.CanPlayerBuyThisTech(two, p));
        // A tech absent from the tree is not buyable, even though it has no prerequisites.
        Assert.False(gen.CanPlayerBuyThisTech(outside, p));
    }

    [Fact]
    public void TechBankLookups()
    {
        TestGame.Boot(2);
        TechBank bank = Data.TechBank;
        Assert.Equal("NAV", bank.GetShipModuleByName("NAV").Name);
        // SETTLERS returns null just as an unknown name does.
        Assert.Null(bank.GetShipModuleByName("SETTLERS"));
        Assert.Null(bank.GetShipModuleByName("NOTHING"));
        Assert.Equal(4, bank.GetMaxLevel());
        TechBank holes = ScriptableObject.CreateInstance<TechBank>();
        holes.TECHS = new Tech[] { null, T("X", 2) };
        // Null entries in TECHS are skipped rather than throwing, and the level of X still counts.
        Assert.Equal(2, holes.GetMaxLevel());

        // Random techs come from the generated tree only, at or below the level.
        Tech low = T("LOW", 0), high = T("HIGH", 3);
        Tree(L(low, 0), L(high, 1, low));
        // Only LOW, at level 0, is in the tree at or below level 2. HIGH, at level 3, is above it,
        // so ten draws must all return LOW.
        for (int i = 0; i < 10; i++) Assert.Same(low, bank.FetchRandomTechBelowLevel(2));
        // No tech has a level at or below -1, so the draw returns null.
        Assert.Null(bank.FetchRandomTechBelowLevel(-1));
    }

    [Fact]
    public void BonusChainsThatLoopEnd()
    {
        TestGame.Boot();
        Tech a = T("A"), b = T("B"), c = T("C");
        a.BonusTech = b;
        b.BonusTech = c;
        c.BonusTech = a;
        Player p = new GameObject("Player").AddComponent<Player>();
        p.LearnTech(b);
        // Learning B adds B, then its bonus C, then C's bonus A. A's bonus is B, which is already
        // learned, so the loop stops at three.
        Assert.Equal(new[] { b, c, a }, p.LearnedTechs);
    }
}
