/*
 * Sets a bat character's stats on Awake and, while its stage is 1, fires bullets from a fixed pool
 * on a timer. Awake fills the pool with inactive bullet copies. Update counts shootTimer down and
 * calls Shoot. Shoot takes the first inactive bullet, places it at the spawn point, gives it the
 * bat's team and audio source, launches it with an impulse and schedules its deactivation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Char_Bat : Character
{
    public float bulletSpeed = 15f; // 子彈速度
    public GameObject bulletPrefab; // 子彈的prefab
    public Transform bulletSpawnPoint; // 子彈發射的開始位置
    public int poolSize = 10; // 對象池大小
    public float returnDelay = 3f; // 延遲時間

    /// <summary>
    /// Holds every bullet made in Awake. Its size never changes, so at most poolSize bullets exist,
    /// and GetPooledObject skips the active ones.
    /// </summary>
    private List<GameObject> pooledObjects = new List<GameObject>();
    /// <summary>
    /// Starts at 0.6, so the first shot comes 0.6 s of stage-1 frames after the stage begins. Later
    /// shots are spaced by the 1 s reset in Update.
    /// </summary>
    private float shootTimer = 0.6f;

    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 700;
        NetworkCurrentHp = maxHp;
        MaxEnergy = 7.5f;
        NetworkCurrentEnergy = MaxEnergy;
        attackSpeed = 1;
        moveSpeed = 50;
        mass = 1;
        team = 0;
        stage = 0;
        collisionDamage = 200;

        // 初始化對象池
        for (int i = 0; i < poolSize; i++)
        {
            GameObject obj = Instantiate(bulletPrefab);
            obj.SetActive(false); // 設置為非活動狀態
            pooledObjects.Add(obj);
        }
    }

    protected override void Update()
    {
        base.Update();
        if (stage == 1)
        {
            shootTimer -= Time.deltaTime;

            if (shootTimer <= 0)
            {
                Shoot();
                shootTimer = 1f; // 重置計時器
            }
        }
    }

    public override void HandeCollisionWithCharacter(Character other)
    {
        if (other.team != team)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
        }
    }

    public override void HandeCollisionWithobject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }

    // 發射子彈
    private void Shoot()
    {
        GameObject bullet = GetPooledObject();
        // Null means all poolSize bullets are active. The shot is skipped, but Update still resets
        // the timer, so the next try comes one second later.
        if (bullet != null)
        {
            bullet.transform.position = bulletSpawnPoint.position;
            bullet.transform.rotation = bulletSpawnPoint.rotation;
            bullet.GetComponent<Bat_bullet>().team = team;
            bullet.GetComponent<Bat_bullet>().AudioSource = AudioSource;
            // 設置子彈方向和速度
            Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
            // Clearing the speed left from the bullet's last flight makes the impulse start from
            // rest rather than add to old motion.
            rb.velocity = Vector2.zero; // 重置速度
            rb.AddForce(bullet.transform.up * bulletSpeed, ForceMode2D.Impulse); // 施加向上的力以模擬飛行
            PlayAudioClip(SkillAudioClip);
            bullet.SetActive(true); // 啟用子彈
            // Deactivating the bullet after returnDelay is what returns it to the pool. With 3 s
            // and one shot a second, about three are out at once. The wait runs on the bullet, so
            // a bullet put away early drops it.
            bullet.GetComponent<Bat_bullet>().StartCoroutine(ReturnToPool(bullet)); // 開始延遲歸還
        }
    }

    // 從對象池中獲取對象
    private GameObject GetPooledObject()
    {
        foreach (GameObject obj in pooledObjects)
        {
            if (!obj.activeInHierarchy)
            {
                return obj;
            }
        }
        return null; // 如果沒有可用對象
    }

    // 延遲歸還對象到對象池
    private IEnumerator ReturnToPool(GameObject bullet)
    {
        yield return new WaitForSeconds(returnDelay);
        bullet.SetActive(false); // 設置為非活動狀態並返回對象池
    }
}
