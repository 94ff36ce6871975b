/// <summary>
/// Single Run method; Viz implements it and runs it on its reader thread.
/// </summary>
public interface IThreadRunnable
{
	void Run();
}
