/// <summary>
/// ダメージを受けられるもの
/// </summary>
public interface IDamagable
{
    void AddDamaged(float damage);
}
