/*
 * Uses a logical position in transData, with x, ground y and height z, and copies it to the
 * Transform and sprite each frame before the subclass update runs. Setting game to null, or to a
 * destroyed engine, destroys the object.
 */
using UnityEngine;

public class deEntity : Photon.MonoBehaviour
{
    private Transform m_transform;
    private tk2dSpriteAnimator anim;
    private tk2dSprite sprite;
    public deTransData transData = new deTransData();
    private deEngine _game;

    public deEngine game
    {
        get { return _game; }
        set
        {
            // A Unity object tests false here once destroyed, so a destroyed engine also triggers
            // destruction.
            if (value)
            {
                _game = value;
            }
            else
            {
                _game = null;
                destroyGameObject();
            }
        }
    }

    void Awake()
    {
        m_transform = transform;
        anim = GetComponent<tk2dSpriteAnimator>();
        sprite = GetComponent<tk2dSprite>();
    }

    public void destroyGameObject()
    {
        // Networked objects can be destroyed only by the master; other clients leave them. Objects
        // without a PhotonView go back to the pool.
        if (gameObject.GetComponent<PhotonView>() != null)
        {
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }
        else
        {
            GameObjectPool.Recycle(gameObject);
        }
    }

    public void play(string id)
    {
        if ( anim ) anim.Play(id);
    }

    public void step()
    {

    }

    void Update()
    {
        // The Transform shows transData as it was before this frame's update changes it.
        updateGameObject();
        update();
    }

    private void updateGameObject()
    {
        // Height z lifts the sprite on screen. Depth is y × 0.1, so troops higher on the field sit
        // further back.
        m_transform.position = new Vector3(transData.x, transData.y + transData.z, transData.y * 0.1f);
        // scaleX 1 gives a sprite x scale of -1.2, so sprites flip to face their direction.
        sprite.scale = new Vector3(transData.scaleX * -1.2f, 1.2f, 1);
    }

    public virtual void update()
    {
    }
}

public class deTransData
{
    public float x;

    public float y;

    public float z;

    public float scaleX = 1;

    public float scaleY = 1;

    public float scaleZ = 1;
}
