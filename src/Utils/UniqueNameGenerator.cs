/*
 * Builds random display names with UnityEngine.Random. Players always get an adjective-noun name.
 * Bots get either that or a single name from a list, with equal odds. Optional random suffixes add
 * variety.
 */
using UnityEngine;

namespace Utils
{
    public static class UniqueNameGenerator
    {
        private static readonly string[] _realNames =
        {
            "Hannah", "Maya", "Julie", "Marie", "Emily", "Sharon", "Lina", "Ella", "Grace", "Karen", "Zoe", "Lilly",
            "David", "Ben", "John", "Frank", "Hans", "Alex", "Dima", "Thomas", "Ethan", "Noah", "Martin", "Andrea",
            "Marc", "Joe", "Maria", "Max", "James", "Jack", "Pete", "Tom", "Jacques", "Pierre", "Philippe", "Clair",
            "Eddie", "George", "Dana", "Shelly", "Stan", "Eric"
        };

        private static readonly string[] _fakeNames =
        {
            "Aseia", "Frilillan", "Asterid", "Galoadia", "Seildan", "Freirith", "Nydorev", "Tedrinnor", "Yeicia",
            "Ziaand", "Prin", "Nydoegan", "Greria", "Dryssa", "Dret", "Qigobwyn", "Ethaudda", "Erohard", "Galalessa",
            "Gwetram", "Afalecien"
        };

        private static readonly string[] _adjectives =
        {
            "Superb", "Military", "Toxic", "Magnetic", "Ultimate", "Mighty", "Blind", "Crimson", "Average", "Famous",
            "Wounded", "Deadly", "Death", "Danger", "Massive", "Big", "Tiny", "Small", "Metal", "Shiny", "Rusty",
            "Awesome", "Long", "Short", "Clean", "Black", "Blue", "Red", "Green", "White", "Dead", "Brave", "Proud",
            "Angry", "Mad", "Scary"
        };

        private static readonly string[] _nouns =
        {
            "Bullet", "Chameleon", "Smasher", "Monkey", "Freak", "Blaze", "Tornado", "Defender", "Cyborg", "Machine",
            "Storm", "Dragon", "Shield", "Bomb", "Sword", "Gun", "Flame", "Tank", "Jet", "Mech", "Ally", "Ship",
            "Penny", "Soldier", "Fighter", "Danger", "Fire", "Fight", "Major", "Rifle", "Grunt", "Robot", "Army",
            "Killer", "War", "Clash", "Crash", "Kaiju", "Monster"
        };

        public static string GenerateBotName()
        {
            // Random.Range with int bounds excludes the upper bound, so (0, 2) gives 0 or 1, a
            // coin flip.
            var usePlainName = Random.Range(0, 2) == 0;
            if (!usePlainName)
                return InternalGenerateDescriptiveName();

            return InternalGenerateName();
        }

        public static string GeneratePlayerName()
        {
            return InternalGenerateDescriptiveName();
        }

        /// <summary>
        /// GenerateBotName passes no argument, so its names come from the real-name list.
        /// </summary>
        private static string InternalGenerateName(bool useRealNames = true)
        {
            var array = useRealNames ? _realNames : _fakeNames;

            // Half the time the picked name is lowercased; otherwise its stored capitalization is
            // kept.
            var upperFirst = Random.Range(0, 2) == 0;
            var name = upperFirst ? array[Random.Range(0, array.Length)] : array[Random.Range(0, array.Length)].ToLower();
            // In one of three cases a capital letter is added; 65 to 90 are the ASCII codes of A
            // to Z. In one of four cases a number from 1 to 999 is added. With both, the result is
            // the name, then a letter such as Q, then a number such as 42.
            var hasCapital = Random.Range(0, 3) == 0; 
            var addNumber = Random.Range(0, 4) == 0; 
            
            return $"{name}" +
                   $"{(hasCapital ? ((char)Random.Range(65, 91)).ToString() : string.Empty)}" + 
                   $"{(addNumber ? Random.Range(1, 1000).ToString() : string.Empty)}"; 
        }

        private static string InternalGenerateDescriptiveName()
        {
            // In one of four cases a descriptive name ends in a number from 1 to 999. For example,
            // Tiny, Robot and 7 give "TinyRobot7"; without the number the two words are joined
            // with no space.
            var addNumber = Random.Range(0, 4) == 0; 
            return $"{_adjectives[Random.Range(0, _adjectives.Length)]}" +
                   $"{_nouns[Random.Range(0, _nouns.Length)]}" + 
                   $"{(addNumber ? Random.Range(1, 1000).ToString() : string.Empty)}"; 
        }
    }
}
