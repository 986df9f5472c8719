// Stand-in for Unity's 2D standard assets PlatformerCharacter2D. With no physics engine here it
// moves its own transform; gravity pulls it back to the ground height (its y at Awake).
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : MonoBehaviour
    {
        public float maxSpeed = 10f;      // units per second at full input
        public float crouchSpeed = .36f;  // share of maxSpeed while crouching
        public float jumpForce = 10f;     // upward speed a jump starts with
        public float gravity = 9.81f;     // downward acceleration

        private float m_GroundY;
        private float m_VerticalSpeed;
        private bool m_FacingRight = true;

        public bool FacingRight => m_FacingRight;
        public bool Grounded => transform.position.y <= m_GroundY;

        private void Awake() { m_GroundY = transform.position.y; }

        private void FixedUpdate()
        {
            if (Grounded && m_VerticalSpeed <= 0f) { m_VerticalSpeed = 0f; return; }
            m_VerticalSpeed -= gravity * Time.fixedDeltaTime;
            Vector3 p = transform.position;
            float y = p.y + m_VerticalSpeed * Time.fixedDeltaTime;
            if (y <= m_GroundY) { y = m_GroundY; m_VerticalSpeed = 0f; }
            transform.position = new Vector3(p.x, y, p.z);
        }

        public void Move(float move, bool crouch, bool jump)
        {
            Vector3 p = transform.position;
            float x = p.x + move * maxSpeed * (crouch ? crouchSpeed : 1f) * Time.fixedDeltaTime;
            transform.position = new Vector3(x, p.y, p.z);

            if ((move > 0f && !m_FacingRight) || (move < 0f && m_FacingRight)) Flip();
            if (jump && Grounded) m_VerticalSpeed = jumpForce;
        }

        private void Flip()
        {
            m_FacingRight = !m_FacingRight;
            Vector3 s = transform.localScale;
            transform.localScale = new Vector3(-s.x, s.y, s.z);
        }
    }
}
