using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// An enemy as the stages hold it: tag Enemy, a solid box and kinematic Rigidbody, every enemy
/// script, a model with its Animator, a sight sphere and an avoid trigger, its HP bar, and the
/// prefabs that its scripts instantiate.
/// </summary>
public static class Enemies
{
    public static GameObject Create(Vector3 position, bool randomMove)
    {
        var go = Build.Obj(randomMove ? "Enemy_Random" : "Enemy_Patrol", null, position, "Enemy");
        go.Box(Vector3.one);
        go.Kinematic();
        go.Looks(Build.Mat("Golem", new Color(0.5f, 0.4f, 0.3f)));

        var model = go.Child("Model");
        model.Add<Animator>();
        model.Add<Enemy_AnimManager>().enemyType = 1;
        var sight = go.Child("Sight");
        sight.Sphere(2f);
        sight.Kinematic();
        sight.Add<EnemySightCollider>().Enemy = go;
        var avoid = go.Child("Avoid");
        avoid.Box(new Vector3(0.8f, 0.8f, 0.8f), true);
        avoid.Add<EnemiesAvoidCollider>();
        var hpBar = go.Child("HPBar", new Vector3(0, 1, 0));
        hpBar.Add<Slider>();
        hpBar.Add<EnemyHPRotate>();

        var enemy = go.Add<Enemy>();
        enemy.perspective = sight.GetComponent<SphereCollider>();
        enemy.Set("enemyModel", model)
            .Set("attackRangeObject_prefab", Build.Prefab("AttackRange"))
            .Set("moveRangeObject_prefab", Build.Prefab("MoveRange"));
        var hp = go.Add<EnemyHP>();
        hp.Enemyhp = 2;
        hp.slider = hpBar;
        hp.Set("deathEffect", Prefabs.Effect("EnemyDeathEffect")).Set("DropItem", Prefabs.HealItem());
        go.Add<Enemy_KnockBack>().damageParticle = Prefabs.Effect("DamageParticle").gameObject;
        go.Add<Enemy_CorrectPos>();
        go.Add<Enemy_CheckBelow>();
        go.Add<Enemy_PatrolRoute>().randomMove = randomMove;
        go.Add<Enemy_SEPlayer>();
        var gso = go.Add<GetSurroundObj>();
        gso.objectGetterPrefab = Prefabs.ObjGetter();
        gso.xLen = gso.yLen = gso.zLen = 1;
        go.Add<NavMeshAgent>();
        return go;
    }
}
