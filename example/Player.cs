using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player cube as the stages hold it: every player script, its Rigidbody and trigger box,
/// its model, attack point, canvas (third child) and six Player_surface faces, and the prefabs
/// that its scripts instantiate.
/// </summary>
public static class PlayerCube
{
    /// <summary>The faces: name, direction from the centre. "faice" grants no ability.</summary>
    static readonly (string name, Vector3 dir)[] Faces =
    {
        ("head", Vector3.up), ("foot", Vector3.down), ("left", Vector3.left),
        ("right", Vector3.right), ("faice", Vector3.back), ("back", Vector3.forward),
    };

    public static GameObject Create(Vector3 position)
    {
        var go = Build.Obj("Player", null, position, "Player");
        go.Kinematic();
        go.Box(Vector3.one, true);
        go.Add<Animator>().clips.AddRange(new[]
        {
            Build.Clip("jumpTrigger", 0.3f, ("Jump_OnComplete", 0.3f)),
            Build.Clip("GoToNextStage", 0.5f, ("Jump_OnComplete", 0.5f)),
        });

        var model = go.Child("Model");
        var attackPoint = go.Child("AttackPoint");
        var attackEffect = attackPoint.Child("AttackEffect");
        attackEffect.Add<ParticleSystem>();
        var attackObj = attackPoint.Child("AttackObj", null, "AttackObj");
        attackObj.Box(new Vector3(0.4f, 0.4f, 0.4f), true);
        attackObj.Add<AttackObj>().damage = 1;

        var canvas = go.Child("PlayerCanvas");
        var avoid = go.Child("AvoidCollider");
        avoid.Box(new Vector3(0.9f, 0.9f, 0.9f), true);
        avoid.Kinematic();
        avoid.Add<PlayersAvoidCollider>();
        var hpBar = new GameObject("HPBar", typeof(RectTransform));
        hpBar.transform.SetParent(canvas.transform, false);
        hpBar.Add<Slider>();
        hpBar.Add<CanvasGroup>();
        var climbText = canvas.Child("ClimbGuideText").Add<Text>();

        var limitFace = Build.Prefab("LimitedAbilityFace", p => p.Child("Count").Add<TextMeshPro>());
        foreach (var (name, dir) in Faces)
        {
            var face = go.Child(name, dir * 0.5f, "Player_surface");
            face.Box(new Vector3(dir.x != 0 ? 0.1f : 1f, dir.y != 0 ? 0.1f : 1f, dir.z != 0 ? 0.1f : 1f), true);
            face.Kinematic();
            face.Looks(Build.Mat("Face_" + name, Color.white));
            face.Add<GetAbility>().limitedAbilityFace_Prefab = limitFace;
            if (name == "faice") face.Add<Player_Face>();
        }

        go.Add<Player_InputAxis>();
        go.Add<Player_SEPlayer>();
        go.Add<Player_AnimManager>().model = model;
        go.Add<CubeRotate_fix>();
        go.Add<MovementSupport>();
        go.Add<ControlGuideUI>()
            .Set("GuideUIPrefab", Build.Prefab("GuideUI", p =>
            {
                foreach (string key in new[] { "W", "A", "S", "D" }) p.Child(key).Add<TextMeshPro>().text = key;
            }))
            .Set("UIHeight", 1f).Set("defaultColor", Color.white).Set("enableAbility", Color.red);
        var climb = go.Add<Player_Climb>();
        climb.climbRangeObj_Prefab = Build.Prefab("ClimbRange");
        climb.GuideText = climbText;
        climb.footF = model;
        var trigger = go.Add<AbilityTrigger>();
        trigger.AbilityReadyEffect = Build.Prefab("AbilityReadyEffect", p =>
        {
            p.Add<ParticleSystem>();
            p.Child("Glow");
            p.Child("Sparks").Add<ParticleSystem>();
        });
        trigger.effectiveRangeObj_Prefab = Build.Prefab("EffectiveRange");

        var attack = go.Add<Ability_Attack>();
        attack.AttackEffectObj = attackEffect;
        attack.AttackObj = attackObj;
        attack.AttackObjTransform = attackPoint;
        attack.mat = Build.Mat("Attack", new Color(1f, 0.2f, 0.2f));
        go.Add<Ability_Dash>().mat = Build.Mat("Dash", new Color(0.2f, 0.4f, 1f));
        go.Add<Ability_Rotate>().mat = Build.Mat("Rotate", new Color(0.2f, 1f, 0.3f));
        go.Add<Ability_Slide>().mat = Build.Mat("Slide", new Color(1f, 0.9f, 0.2f));
        var range = go.Add<Abillity_Attack_Range>();
        range.mat = Build.Mat("RangeAttack", new Color(0.8f, 0.3f, 1f));
        range.RangeAttackObj_prefab = Build.Prefab("RangeAttackObj", p =>
        {
            p.tag = "AttackObj";
            p.Kinematic();
            p.Sphere(0.3f);
            p.Looks(range.mat);
            p.Add<AttackObj>().damage = 1;
            p.Add<AttackObj_Range>();
            p.Child("Trail").Add<ParticleSystem>();
        });

        var gso = go.Add<GetSurroundObj>();
        gso.objectGetterPrefab = Prefabs.ObjGetter();
        gso.xLen = gso.yLen = gso.zLen = 1;
        go.Add<Player_HP>()
            .Set("HPBar", hpBar)
            .Set("AttackedEffect", Prefabs.Effect("AttackedEffect"))
            .Set("deathEffect", Prefabs.Effect("PlayerDeathEffect"));
        return go;
    }
}
