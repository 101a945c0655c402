public interface ISharedEnvironment
{
	/// <summary>
	/// Return service time from shared env time system
	/// </summary>
	/// <returns></returns>
	double GetServerTimeNow();
	/// <summary>
	/// Sets the clock to the server time passed in. GetServerTimeNow reads from that clock.
	/// </summary>
	void SyncTime(double serverTimeNow);

    /// <summary>
    /// Сохранение в бд
	/// </summary>
    void Commit();

	/// <summary>
	/// Откатывает бд на состояние сохранения
	/// </summary>
	void Rollback();
}
