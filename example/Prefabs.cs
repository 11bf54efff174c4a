using UnityEngine;

/// <summary>Prefabs that several objects instantiate.</summary>
public static class Prefabs
{
    /// <summary>The search probe of GetSurroundObj: a small trigger with a kinematic Rigidbody.</summary>
    public static GameObject ObjGetter() => Build.Prefab("ObjGetter", p =>
    {
        p.Sphere(0.1f);
        p.Kinematic();
        p.Add<ObjGetter>();
    });

    /// <summary>A particle effect that removes itself after a second.</summary>
    public static ParticleSystem Effect(string name) => Build.Prefab(name, p => p.Add<DestroyEffect>()).Add<ParticleSystem>();

    public static GameObject HealItem() => Build.Prefab("HealItem", p =>
    {
        p.Sphere(0.3f);
        p.Add<Item_Heal>().healPoint = 2;
        p.Child("HealModel");
    });
}
