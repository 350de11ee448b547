/*
 * Checks pure lookups: how the saved player rank maps to a science level, how probability levels
 * map to fixed chances, and which resource type a mixed amount reports as dominant.
 */
using Xunit;

/// <summary>The pure rules the jobs rest on: science level from rank, resource probabilities, dominant type.</summary>
public class RulesTests
{
    [Fact]
    public void Science_level_follows_the_saved_rank()
    {
        TestGame.Boot();
        // With no rank saved, the level is 0. Rank 8 gives 2, and rank 20 gives 3.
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
        // An enum value outside the defined levels yields 0.
        Assert.Equal(0f, new PotentialResource { Probability = (PotentialResource.ProbabilityLevel)9 }.GetProbability());

        // In these first two cases the type with the single largest amount is reported.
        Assert.Equal(ResourceType.Material, new MixedResourcesInfo { Material = 3, Happiness = 1, Science = 2 }.GetDominantType());
        Assert.Equal(ResourceType.Happiness, new MixedResourcesInfo { Material = 1, Happiness = 3, Science = 2 }.GetDominantType());
        Assert.Equal(ResourceType.Science, new MixedResourcesInfo { Material = 2, Happiness = 2, Science = 1 }.GetDominantType());
    }
}
