/*
 * A named Number that starts at 0 and is set later through the inherited rounding setter; ToString
 * prints name[value], such as x[2.5].
 */
namespace Assets.Scripts.Utils
{
    public class Parameter : Number
    {
        public Parameter(string aName) : base(0)
        {
            this.Name = aName;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name + "[" + base.ToString() + "]";
        }
    }
}
