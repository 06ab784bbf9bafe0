/// <summary>
/// What RewardPopup shows: a title, a description and a count of one item.
/// </summary>
public class RewardItem
{
	public string Title { get; set; }
	public string Description { get; set; }
	public int Count { get; set; }
	public BOOST_ITEM_TYPE Type { get; set; }
}
