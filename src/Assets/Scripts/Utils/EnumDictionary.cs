using System;

namespace Assets.Scripts.Utils
{
	/*
	EnumDictionary<Type, Value> holds one value for every member of the enum type Type.

	Values are accessed by indexing into the array using the int value of an enum member,
	so the enum members should have the values 0, 1, 2, 3 ...

	Example:

		EnumDictionary<mEnum, string> mEnumDictionary = new EnumDictionary<mEnum, string>();

		mEnumDictionary [(int)mEnum.val1] = "first";
		string myString = mEnumDictionary [(int)mEnum.val1];		"first"
	*/
	public class EnumDictionary <Type, Value>
	{
		private readonly Value[] _values;				// values for enum dictionary
		public readonly int Length;						// length of array

		public EnumDictionary() {
			// one slot for every member of the enum type
			Array keys = Enum.GetValues (typeof(Type));

			// Initialize values of the array
			_values = new Value[keys.Length];

			//Set the length of the array - more efficient than .Length when reading length
			Length = keys.Length;
		}

		/// <summary>
		/// Index with the member's int value. Members must run 0..Length-1 without gaps, otherwise
		/// indices fall out of range or slots go unused. Slots start as default(Value).
		/// </summary>
		public Value this[int index] {
			get { return _values [index]; }
			set { _values [index] = value; }
		}
	}
}
