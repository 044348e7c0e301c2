/*
 * Converts comparison operators between the enum, display text and imported strings, and lists the
 * operators offered for each kind of value.
 */
namespace ServerManagerLibrary {
	public static class OperandHelper {
		/// <summary>
		/// Symbols for the six comparisons, localized resource text for the two contain operators,
		/// and null for a null or unlisted value.
		/// </summary>
		public static string GetDescription(OperandTypes? type) {
			if(type == null) {
				return null;
			}
			if(type.HasValue) {
				switch(type) {
					case OperandTypes.GreaterThan:
						return ">";
					case OperandTypes.GreaterThanOrEqual:
						return ">=";
					case OperandTypes.LessThan:
						return "<";
					case OperandTypes.LessThanOrEqual:
						return "<=";
					case OperandTypes.Equal:
						return "=";
					case OperandTypes.NotEqual:
						return "!=";
					case OperandTypes.Contains:
						return Resources.FILTER_CONTAINS;
					case OperandTypes.DoesNotContain:
						return Resources.FILTER_DOES_NOT_CONTAIN;
				}
			}
			return null;
		}
		/// <summary>
		/// Each access builds a new array; integers get all six comparisons, in display order.
		/// </summary>
		public static PolymorphicType<OperandTypes>[] IntegerTypes => new PolymorphicType<OperandTypes>[]{
			new PolymorphicType<OperandTypes>((int)OperandTypes.Equal, "="),
			new PolymorphicType<OperandTypes>((int)OperandTypes.NotEqual, "!="),
			new PolymorphicType<OperandTypes>((int)OperandTypes.LessThan, "<"),
			new PolymorphicType<OperandTypes>((int)OperandTypes.GreaterThan, ">"),
			new PolymorphicType<OperandTypes>((int)OperandTypes.LessThanOrEqual, "<="),
			new PolymorphicType<OperandTypes>((int)OperandTypes.GreaterThanOrEqual, ">=")
		};
		/// <summary>
		/// Time spans and percents offer only the four ordering comparisons, without equality.
		/// </summary>
		public static PolymorphicType<OperandTypes>[] TimeSpanTypes => new PolymorphicType<OperandTypes>[]{
			new PolymorphicType<OperandTypes>((int)OperandTypes.LessThan, "<"),
			new PolymorphicType<OperandTypes>((int)OperandTypes.GreaterThan, ">"),
			new PolymorphicType<OperandTypes>((int)OperandTypes.LessThanOrEqual, "<="),
			new PolymorphicType<OperandTypes>((int)OperandTypes.GreaterThanOrEqual, ">=")
		};
		public static PolymorphicType<OperandTypes>[] PercentTypes => new PolymorphicType<OperandTypes>[]{
			new PolymorphicType<OperandTypes>((int)OperandTypes.LessThan, "<"),
			new PolymorphicType<OperandTypes>((int)OperandTypes.GreaterThan, ">"),
			new PolymorphicType<OperandTypes>((int)OperandTypes.LessThanOrEqual, "<="),
			new PolymorphicType<OperandTypes>((int)OperandTypes.GreaterThanOrEqual, ">=")
		};
		/// <summary>
		/// Exact, case-sensitive match on the symbols and on the literal English words, not the
		/// localized text GetDescription returns; anything else, including null, gives null.
		/// </summary>
		public static OperandTypes? Import(string operandValue) {
			if(operandValue == "=") {
				return OperandTypes.Equal;
			} else if(operandValue == "!=") {
				return OperandTypes.NotEqual;
			} else if(operandValue == ">") {
				return OperandTypes.GreaterThan;
			} else if(operandValue == ">=") {
				return OperandTypes.GreaterThanOrEqual;
			} else if(operandValue == "<") {
				return OperandTypes.LessThan;
			} else if(operandValue == "<=") {
				return OperandTypes.LessThanOrEqual;
			} else if(operandValue == "Contains") {
				return OperandTypes.Contains;
			} else if(operandValue == "Does not contain") {
				return OperandTypes.DoesNotContain;
			} else {
				return null;
			}
		}
	}
}
