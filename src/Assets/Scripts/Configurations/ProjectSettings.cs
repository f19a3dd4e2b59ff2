// The edition flags of the build.
public class ProjectSettings : GlobalSingletonBehaviour<ProjectSettings>
{
	public bool isLORVOZA_Survey;
	public bool isLORVOZA_Collector;
	public bool isTrophiesEnabled;
	public bool isCheatEnabled;
}
