// Stand-in for the IronSource ads SDK's placement of a rewarded video; the game reads none of it.
public class IronSourcePlacement
{
}
