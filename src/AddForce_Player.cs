/*
 * Reacts to what a car carrying a PlayerBase touches: boost strips, the finish, the ground plane,
 * coins, roadblocks, fences and ramps are told apart by tag or name. Sounds play only when this
 * object is named "Player", so opponent cars using the same script stay silent. Each test in
 * OnTriggerEnter is separate, so an object that matches several of them runs each matching branch.
 * Car-to-car collisions compare positions: a car hit from behind cuts the rear car's speed, while
 * cars side by side settle by steering direction which one knocks the other out.
 */
using UnityEngine;

public class AddForce_Player : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // Every branch below uses this PlayerBase.
        PlayerBase player = transform.GetComponent<PlayerBase>();
        if (other.transform.tag == "JiasuDai")
        {
            player.JiaSuDai();
            if (transform.name == "Player")
            {
                SoundManager.Instance.PlayAudioSource("车辆加速时");
            }
        }
        if(other.transform.name.Equals("Zhongdian"))
        {
            player.SuccessSaiPao();
        }
        if (other.transform.tag == "Plane")
        {
            if(player.IsDie)
            {
                // JudgeDie runs only for a car that is still alive.
                return;
            }
            player.JudgeDie();
        }
        if (other.transform.name.Contains("jinbi"))
        {
            if (transform.name == "Player")
            {
                // The player's car hands the coin to JinbiYundong with its own transform and
                // counts it in GoldNum. The cast assumes the object named "Player" carries the
                // Player subclass. Opponents destroy the coin instead.
                other.GetComponent<JinbiYundong>().Startyundong(transform);
                SoundManager.Instance.PlayAudioSource("吃金币");
                (player as Player).GoldNum++;
            }
            else
            {
                Destroy(other.gameObject);
            }
        }
        if (other.transform.name.Contains("luzhang"))
        {
            player.Die();
            player.FuHuo_Z = 15;
        }
        if (other.transform.name.Contains("zhalan"))
        {
            // Turning off the fence's collider stops it from triggering again, so the speed cut
            // below happens once per fence. For example, speed 20 becomes 14.
            other.GetComponent<BoxCollider>().enabled = false;
            other.transform.rotation = Quaternion.Euler(0, 180, 0);
            other.GetComponent<Animator>().SetBool("Die", true);
            player.currentSpeed = player.currentSpeed * 0.7f;
            if (transform.name=="Player")
            {
                SoundManager.Instance.PlayAudioSource("撞上栅栏");
            }
        }
        if (other.transform.tag == "DouPo")
        {
            transform.GetComponent<PlayerBase>().Start_Up_Move(other.transform);   
            if (transform.name == "Player")
            {
                // The integer Random.Range excludes its upper bound, so this is 0 or 1 and each
                // flip sound has even odds.
                int soundRandom = UnityEngine.Random.Range(0, 2);
                if(soundRandom ==0)
                {
                    SoundManager.Instance.PlayAudioSource("空中翻转时");
                }
                else
                {
                    SoundManager.Instance.PlayAudioSource("空中翻转2");
                }
            }
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Player")
        {
            GameData.ZhenDong();
        }
        if (collision.transform.tag == "Player" || collision.transform.tag == "Enemy")
        {
            PlayerBase other = collision.transform.GetComponent<PlayerBase>();
            PlayerBase player = transform.GetComponent<PlayerBase>();
            // Cars no longer push each other once either one has finished.
            if (other.IsSuccessSaiPao || player.IsSuccessSaiPao) return;
            // Only the car further ahead, with the larger z, passes this test. When both cars run
            // this script, a contact is handled once. Cars at equal z do nothing.
            if (collision.transform.position.z < transform.position.z)
            {
                // Juli_Z is negative here. A gap beyond 0.9 in z counts as a rear-end hit,
                // anything closer as side by side.
                float Juli_Z = collision.transform.position.z - transform.position.z;
                if (Juli_Z< -0.9f || Juli_Z >0.9f)
                {
                    // The rear car loses 60% of its speed and the leader gains 20% of what is
                    // left. For example, 10 drops to 4 and the leader gains 0.8.
                    other.currentSpeed -= other.currentSpeed * 0.6f;
                    if(other.currentSpeed<0)
                    {
                        other.currentSpeed = 0;
                    }
                    player.currentSpeed+=other.currentSpeed*0.2f;
                }
                else
                {
                    // A positive Juli_X means the other car is on this car's right.
                    float Juli_X = collision.transform.position.x - transform.position.x;

                        if (other.IsDie||player.IsDie)
                        {
                            return;
                        }
                        
                        // This car wins if it steers right into the other and the other is not
                        // steering left. The other wins if it steers left and this car is not
                        // steering right. If both steer into each other, only the animations play
                        // and neither dies.
                        if (Juli_X>0)
                        {
                            
                            if(player.dir==Dir.Right)
                            {

                                player.animator.SetTrigger("right");
                                if(other.dir!=Dir.Left)
                                {
                                    player.Add_zhuangjidiren();
                                    // The loser's steering is centred before Die so it stops
                                    // turning.
                                    other.dir = Dir.Center;
                                    other.SetDir(0);
                                    other.Die();
                                }
                            }
                            if(other.dir==Dir.Left)
                            {

                                other.animator.SetTrigger("left");
                                if (player.dir != Dir.Right)
                                {
                                    other.Add_zhuangjidiren();
                                    player.dir = Dir.Center;
                                    player.SetDir(0);
                                    player.Die();
                                }
                            }

                        }
                        else
                        {
                                // Mirror of the case above for the other car on the left: steering
                                // left wins unless the other steers right.
                                if (player.dir == Dir.Left)
                            {
                                player.animator.SetTrigger("left");
                                if (other.dir != Dir.Right)
                                {
                                    player.Add_zhuangjidiren();
                                    other.dir = Dir.Center;
                                    other.SetDir(0);
                                    other.Die();
                                }
                            }
                                if (other.dir == Dir.Right)
                            {
                                other.animator.SetTrigger("right");
                                if (player.dir != Dir.Left)
                                {
                                    other.Add_zhuangjidiren();
                                    player.dir = Dir.Center;
                                    player.SetDir(0);
                                    player.Die();
                                }
                            }
                        }
                }
            }
        }
    }

}
