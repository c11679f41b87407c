//The medium computer opponent: AIScript's search with a few hundred playouts
public class MediumAI : AIScript
{
	protected override int Playouts { get { return 300; } }
	protected override int PlayoutDepth { get { return 40; } }
}
