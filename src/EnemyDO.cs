/// <summary>
/// One kind of enemy unit's stats: its health, the damage of each shot at the player, the seconds between shots,
/// and its speed (units a second on the ground, degrees a second round the player in the air).
/// </summary>
public class EnemyDO
{
    public float health;
    public float damage;
    public float fireDelay;
    public float moveSpeed;

    public EnemyDO(float health, float damage, float fireDelay, float moveSpeed)
    {
        this.health = health;
        this.damage = damage;
        this.fireDelay = fireDelay;
        this.moveSpeed = moveSpeed;
    }
}
