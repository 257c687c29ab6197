using System.Collections.Generic;

/// <summary>
/// Picks an entry by a roll from 1 to 100 against the running sum of the chances: with chances
/// 60, 30, 10 a roll of 61 gives the second entry. A roll past the sum gives the last entry.
/// </summary>
public static class RandomSuccsess
{
    public static EggType GetRandomEgg(List<EggSuccsess> eggs, int roll)
    {
        return eggs[Pick(eggs.ConvertAll(e => e.ChanceSuccsess), roll)].Type;
    }

    public static ChestType GetRandomChest(List<ChestSuccsess> chests, int roll)
    {
        return chests[Pick(chests.ConvertAll(c => c.ChanceSuccsess), roll)].Type;
    }

    private static int Pick(List<int> chances, int roll)
    {
        var sum = 0;
        for (var i = 0; i < chances.Count; i++)
        {
            sum += chances[i];
            if (roll <= sum)
            {
                return i;
            }
        }
        return chances.Count - 1;
    }
}
