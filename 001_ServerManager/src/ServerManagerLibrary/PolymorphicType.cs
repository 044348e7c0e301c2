using System;

namespace ServerManagerLibrary {
	/// <summary>
	/// Abstraction of Id/Value/ImageStyle set used by Combo-box widgets
	/// </summary>
	public class PolymorphicType<T>:EnumType, IPolymorphicType where T : struct, IConvertible {
		public PolymorphicType(int id) : base(id) {
		}
		
		public PolymorphicType(int id, string name, string imageStyle = null) : base(id, name, imageStyle) {
		}

		/// <summary>
		/// Uses Id as a position in the enum's value list, not as the enum's numeric value; the two
		/// agree only when values run 0, 1, 2 without gaps.
		/// </summary>
		public T Type => (T)Enum.GetValues(typeof(T)).GetValue(this.Id);
	}
}
