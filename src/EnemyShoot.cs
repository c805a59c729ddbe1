using UnityEngine;

/// <summary>
/// Animation-event relay for an enemy whose Animator sits on a child object; it sends attack and
/// turn events to the EnemyAi on ai.
/// </summary>
public class EnemyShoot : MonoBehaviour
{
    public EnemyAi ai;

    private void Start()
    {
        this.ai.isattacking = false;
    }

    private void Update()
    {
    }

    public void AttackTrigger(AnimationEvent args)
    {
        if (args.intParameter == 1)
        {
            this.ai.isattacking = true;
        }
        else if (args.intParameter == 0)
        {
            this.ai.isattacking = false;
        }
    }

    public void Turn()
    {
        // Unlike EnemyAi.Turn, any angle more than a degree off 90 flips to 90, and x and z are
        // reset to zero.
        if (Mathf.Abs(this.ai.transform.localEulerAngles.y - 90f) < 1f)
        {
            this.ai.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
        }
        else
        {
            this.ai.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        }
    }
}
