/*
 * Drives an AI opponent that drifts sideways at random while the race runs. Once a second
 * SetMax_Min picks a sideways speed range: left, right, or none. Each frame Update moves the car
 * by a random value in that range, and Enter_Right sets a steering direction to match. After a
 * crash a coroutine waits GameData.FuHuoTimer seconds, then either revives the car or removes it
 * through SaiDaoManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

    public class EnemyPlayer : PlayerBase
    {
    float Left_rightTimer;
    float min;
    float max;
    void Start()
        {
            base.Start();
            Left_rightTimer =1;
            Start_Move();
            SetMax_Min();
        }
        void Update()
        {
            base.Update();
        if (GameManager.instance.ISStartMove&&!IsSuccessSaiPao&&!IsDie)
        {
            Left_rightTimer -= Time.deltaTime;
            // A zero range means driving straight, which sets the direction to Center.
            if(min==0&&max==0)
            {
                Enter_Right(0);
            }
            else
            {
                Enter_Right(Random.Range(min, max));
            }
        }
        // The timer only counts down while the car is moving, so a new range is picked after one
        // second of movement.
        if(Left_rightTimer<=0)
        {
            SetMax_Min();
            Left_rightTimer = 1;
        }
        }
    void SetMax_Min()
    {
        // The integer overload returns 0, 1 or 2 with equal odds. As whole numbers stored in a
        // float, the exact comparisons below hold, so each choice (left, right, straight) has a
        // one-in-three chance.
        float random = Random.Range(0, 3);
        if (random == 0)
        {
            min = -3;
            max = 0;
        }
        else if (random == 1)
        {
            min = 0;
            max = 3;
        }
        else
        {
            min = 0;
            max = 0;
        }
    }
    private void FixedUpdate()
    {
        base.FixedUpdate();
        if (IsSuccessSaiPao)
        {
            // The win animation starts once the finished car has slowed below 3.
            if(currentSpeed <3&&!animator.GetBool("win"))
            {
                animator.SetBool("win", true);
            }
        }
    }
    public override void SuccessSaiPao()
    {
        base.SuccessSaiPao();
        Stop_Move();
        if (currentSpeed == 0&&!animator.GetBool("win"))
        {
            animator.SetBool("win", true);
        }
    }
    
    public void Enter_Right(float Beishu)
    {
        // Beishu is sideways speed in units per second along the car's local right.
        transform.Translate(Vector3.right * Beishu * Time.deltaTime);
        if (Beishu>0)
        {
            dir = Dir.Right;
            // The random SetDir value matches the sign of the move: 0 to 1 for right, -1 to 0 for
            // left.
            SetDir(Random.Range(0, 1f));
        }
        if(Beishu<0)
        {
            dir = Dir.Left;
            SetDir(Random.Range(-1f, 0f));
        }
        if(Beishu==0)
        {
            dir = Dir.Center;
            SetDir(0);
        }
    }
    public override void Die()
    {
            base.Die();
        StartCoroutine(DeleteObj());
    }
    IEnumerator DeleteObj()
    {
        yield return new WaitForSeconds(GameData.FuHuoTimer);
        if (RandomManager.GetBaiFenbiRandom(GameData.FuHuoRandom))
        {
            FuHuo();
        }
        else
        {
            //删除玩家
            SaiDaoManager.instance.RemovePlayer(this);
        }
    }
    public override void FuHuo()
    {
        base.FuHuo();
        Start_Move();
    }
}
