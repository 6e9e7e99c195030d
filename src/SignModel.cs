/// <summary>
/// Campaign settings record that builds on SavePrefsData using only auto-properties. Start and
/// modification times are kept as strings. The nullable level, star and guide values can be null,
/// which is distinct from 0.
/// </summary>
public class SignModel : SavePrefsData
{
	public int CampaignId { get; set; }
	public string Endpoint { get; set; }
	public string StartAt { get; set; }
	public int Status { get; set; }
	public int Interval { get; set; }
	public int ImpactPoint { get; set; }
	public string Robots { get; set; }
	public string Users { get; set; }
	public string ModificationDt { get; set; }
	public int? StartLevel { get; set; }
	public int? EndLevel { get; set; }
	public int? CumulativeLevel { get; set; }
	public int? StartStar { get; set; }
	public int? EndStar { get; set; }
	public int? CumulativeStar { get; set; }
	public int? GuideDisplayId { get; set; }
}
