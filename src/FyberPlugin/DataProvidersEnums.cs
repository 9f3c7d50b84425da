namespace FyberPlugin
{
	/// <summary>
	/// Represents the connection type of the user's device.
	/// </summary>
	public enum UserConnection
	{
		/// <summary>
		/// ToString() returns member names exactly as written, e.g. "three_g".
		/// </summary>
		wifi, three_g
	}
	
	/// <summary>
	/// Education-specific enums. 
	/// </summary>
	public enum UserEducation
	{
		other, none, high_school, in_college, some_college, associates, bachelors, masters, doctorate
	}
	
	/// <summary>
	/// Ethnicity-specific enums.
	/// </summary>
	public enum UserEthnicity
	{
		asian, black, hispanic, indian, middle_eastern, native_american, pacific_islander, white, other 
	}
	
	/// <summary>
	/// The user's gender.
	/// </summary>
	public enum UserGender
	{
		male, female, other
	}

	/// <summary>
	/// The user's marital status.
	/// </summary>
	public enum UserMaritalStatus
	{
		single, relationship, married, divorced, engaged
	}

	/// <summary>
	/// The sexual orientation of the user.
	/// </summary>
	public enum UserSexualOrientation
	{
		straight, bisexual, gay, unknown
	}
}
