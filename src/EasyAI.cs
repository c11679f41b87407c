//The easy computer opponent: AIScript's search with a few tens of short playouts
public class EasyAI : AIScript
{
	protected override int Playouts { get { return 30; } }
	protected override int PlayoutDepth { get { return 20; } }
}
