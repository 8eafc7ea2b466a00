/// <summary>
/// Contract of four actions taking a silenced flag, plus a Cooldown query keyed by an int hability.
/// </summary>
interface BaseClass
{
    void Q(bool silenced);
    void E(bool silenced);
    void D(bool silenced);
    void SI(bool silenced);
    bool Cooldown(int hability);
}
