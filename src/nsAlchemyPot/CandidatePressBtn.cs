// Buttons of the alchemy candidate window: candidates by index, then decide.
namespace nsAlchemyPot
{
	public enum CandidatePressBtn
	{
		Candidate1 = 0,
		Candidate5 = 4,
		Decide,
		None,
	}
}
