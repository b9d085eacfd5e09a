/// <summary>
/// Groups the string constants that identify achievements, so code that reports or compares
/// achievements shares one spelling for each. The constant names and their string values differ in
/// places, for example GOBBLE_GOBBLE_ACHIEVEMENT_ID holds "Turkey", so search by value as well as
/// by name. Being const, the values are fixed at compile time and cannot change at run time.
/// </summary>
public class AchievementIdentifications {
	// This should match the achievement groupId for the gameplay multipliers and uses AndroidData Achievement ID
	public const string ENHANCE_ACHIEVEMENT_ID              = "3X_Multiplier";

	// The rest should match the achievement aliases
	public const string BEAR_MINIMUM_ACHIEVEMENT_ID      	= "Bear_Minimum";
	public const string STRIKE_ONE_ACHIEVEMENT_ID      		= "Strike_One";
	public const string GOBBLE_GOBBLE_ACHIEVEMENT_ID      	= "Turkey";
	public const string CRAZY_DRIVER_ACHIEVEMENT_ID      	= "Crazy_Driver";
	public const string PERFECT_GAME_ACHIEVEMENT_ID      	= "Perfect_Game";
	public const string REALLY_ACHIEVEMENT_ID     			= "Miss_300";
	public const string PITCH_PERFECT_GAME_ACHIEVEMENT_ID 	= "Pitch_Perfect";
	public const string BALLOON_ANIMAL_ACHIEVEMENT_ID      	= "Balloon_Animal";
	public const string CRATE_SCOTT_ACHIEVEMENT_ID      	= "Crate_Scott";
	public const string PINEAPPLE_PRINCE_ACHIEVEMENT_ID    	= "Pineapple_Prince";
	public const string NICE_PITCH_ACHIEVEMENT_ID      		= "Nice_Pitch";
	public const string EASY_AS_ACHIEVEMENT_ID    			= "Easy_As";
	public const string LESSON_TIME_ACHIEVEMENT_ID    		= "Lesson_Time";
	public const string BALLOONS_ACHIEVEMENT_ID    			= "99_balloons";
	public const string MIND_THE_GAP_ACHIEVEMENT_ID    		= "The_Gap";
	public const string SPLIT_GOAL_POSTS_ACHIEVEMENT_ID    	= "Goal_Posts";
	public const string STRONG_FINISH_ACHIEVEMENT_ID    	= "Strong_Finish";
}
