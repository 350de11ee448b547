using UnityEngine;
using Xunit;

/// <summary>The pure rules the jobs rest on: costs with perks, stars, science level, probabilities, dominant type, tribute.</summary>
public class RulesTests
{
    static Player PlayerOf(string race, int planets = 0)
    {
        Player p = new GameObject("P").AddComponent<Player>();
        p.playerInfo = TestGame.Info("P", race, true);
        for (int i = 0; i < planets; i++) p.OwnedPlanets.Add(null);
        return p;
    }

    [Fact]
    public void Colonize_and_pop_costs_follow_the_perks()
    {
        TestGame.Boot();
        Planet planet = new GameObject("Planet").AddComponent<Planet>();
        planet.DynamicData.CurrentPopulation = 2;

        ResourceCost plain = GAMEPLAY_VARIABLES.GET_COLONIZE_COST(PlayerOf("Empire", 2));
        Assert.Equal((5, ResourceType.Happiness), (plain.Cost, plain.Type));
        ResourceCost gitans = GAMEPLAY_VARIABLES.GET_COLONIZE_COST(PlayerOf("Gitans", 2));
        Assert.Equal((10, ResourceType.Happiness), (gitans.Cost, gitans.Type));
        ResourceCost replicant = GAMEPLAY_VARIABLES.GET_COLONIZE_COST(PlayerOf("Replicants", 2));
        Assert.Equal((5, ResourceType.Material), (replicant.Cost, replicant.Type));

        // 1 + 2 + 3 for a third pop.
        Assert.Equal(6, GAMEPLAY_VARIABLES.GET_ADD_POP_COST(PlayerOf("Empire"), planet).Cost);
        ResourceCost gitansPop = GAMEPLAY_VARIABLES.GET_ADD_POP_COST(PlayerOf("Gitans"), planet);
        Assert.Equal((12, ResourceType.Happiness), (gitansPop.Cost, gitansPop.Type));
        ResourceCost replicantPop = GAMEPLAY_VARIABLES.GET_ADD_POP_COST(PlayerOf("Replicants"), planet);
        Assert.Equal((12, ResourceType.Material), (replicantPop.Cost, replicantPop.Type));
    }

    [Fact]
    public void Stars_scale_with_the_turn_count()
    {
        Assert.Equal(new[] { 125, 250, 500 }, GAMEPLAY_VARIABLES.GET_STAR_SCORES(15));
        Assert.Equal(0, GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(124, 15));
        Assert.Equal(1, GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(125, 15));
        Assert.Equal(2, GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(499, 15));
        Assert.Equal(3, GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(1000, 30));
    }

    [Fact]
    public void Science_level_follows_the_saved_rank()
    {
        TestGame.Boot();
        Assert.Equal(0, GAMEPLAY_VARIABLES.GET_PLAYER_SCIENCE_LEVEL());
        MetagameManager.SetPlayerRank(8);
        Assert.Equal(2, GAMEPLAY_VARIABLES.GET_PLAYER_SCIENCE_LEVEL());
        MetagameManager.SetPlayerRank(20);
        Assert.Equal(3, GAMEPLAY_VARIABLES.GET_PLAYER_SCIENCE_LEVEL());
    }

    [Fact]
    public void Probability_levels_and_dominant_resource()
    {
        Assert.Equal(0.05f, new PotentialResource { Probability = PotentialResource.ProbabilityLevel.VeryRare }.GetProbability());
        Assert.Equal(0.5f, new PotentialResource { Probability = PotentialResource.ProbabilityLevel.VeryCommon }.GetProbability());
        Assert.Equal(0f, new PotentialResource { Probability = (PotentialResource.ProbabilityLevel)9 }.GetProbability());

        Assert.Equal(ResourceType.Material, new MixedResourcesInfo { Material = 3, Happiness = 1, Science = 2 }.GetDominantType());
        Assert.Equal(ResourceType.Happiness, new MixedResourcesInfo { Material = 1, Happiness = 3, Science = 2 }.GetDominantType());
        Assert.Equal(ResourceType.Science, new MixedResourcesInfo { Material = 2, Happiness = 2, Science = 1 }.GetDominantType());
    }

    [Fact]
    public void Tribute_grows_with_the_turn_in_the_race_resource()
    {
        TestGame.Boot();
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        pm.TurnCount = 9;
        Player pirates = pm.players[1];
        ResourceCost tribute = GAMEPLAY_VARIABLES.GET_WAR_TRIBUTE_COST(pirates);
        Race race = (Race)pirates.playerInfo.ChosenRace;
        Assert.Equal(Mathf.CeilToInt(10 * race.TributeCoeff / 2f), tribute.Cost);
        Assert.Equal(race.ResourcePriority, tribute.Type);
    }
}
