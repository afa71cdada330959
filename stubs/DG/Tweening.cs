// Stands in for the DOTween library: tweens advanced each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public enum Ease { Linear, InQuad, OutQuad, OutQuint, InExpo, OutExpo }
	public enum LoopType { Restart, Yoyo }

	// After the delay, reads the start value and goes linearly to the end (Ease is ignored).
	public class Tween
	{
		Object m_Target;
		Func<Action<float>> m_Begin;
		Action<float> m_Set;
		float m_Duration, m_Delay, m_Time;
		int m_Loops = 1;
		LoopType m_LoopType;
		Action m_OnComplete;
		bool m_Killed;

		internal Tween(Object _Target, float _Duration, Func<Action<float>> _Begin)
		{
			m_Target = _Target;
			m_Duration = _Duration;
			m_Begin = _Begin;
			TweenRunner.Add(this);
		}

		public Tween SetEase(Ease _Ease) { return this; }
		public Tween SetDelay(float _Delay) { m_Delay = _Delay; return this; }
		/// <summary>
		/// DOTween treats a loop count of -1 as infinite. Here it gives a negative total length, so
		/// the first step after the delay sets the end value and completes.
		/// </summary>
		public Tween SetLoops(int _Loops, LoopType _LoopType) { m_Loops = _Loops; m_LoopType = _LoopType; return this; }
		public Tween OnComplete(Action _Action) { m_OnComplete = _Action; return this; }

		internal void Kill(Object _Target)
		{
			m_Killed |= m_Target == _Target;
		}

		// Returns true once the tween is over: completed, killed, or its target destroyed.
		internal bool Step(float _Dt)
		{
			if (m_Target == null || m_Killed)
				return true;
			m_Time += _Dt;
			float t = m_Time - m_Delay;
			if (t < 0)
				return false;
			if (m_Set == null)
				m_Set = m_Begin();
			bool done = t >= m_Duration * m_Loops;
			int loop = done ? m_Loops - 1 : (int)(t / m_Duration);
			float p = done ? 1 : t / m_Duration - loop;
			m_Set(m_LoopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
			if (done)
				m_OnComplete?.Invoke();
			return done;
		}
	}

	// The library's hidden object; made again when the world was cleared.
	class TweenRunner : MonoBehaviour
	{
		static TweenRunner s_Runner;
		List<Tween> m_Tweens = new List<Tween>();

		internal static void Add(Tween _Tween)
		{
			if (s_Runner == null)
				s_Runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			s_Runner.m_Tweens.Add(_Tween);
		}

		internal static void Kill(Object _Target)
		{
			if (s_Runner != null)
				foreach (Tween tween in s_Runner.m_Tweens)
					tween.Kill(_Target);
		}

		void Update()
		{
			foreach (Tween tween in m_Tweens.ToArray())
				if (tween.Step(Time.deltaTime))
					m_Tweens.Remove(tween);
		}
	}

	public static class ShortcutExtensions
	{
		// Stops every tween on _Target where it stands.
		public static void DOKill(this Component _Target)
		{
			TweenRunner.Kill(_Target);
		}

		public static Tween DOScale(this Transform _T, Vector3 _End, float _Duration)
		{
			return new Tween(_T, _Duration, () => { Vector3 a = _T.localScale; return p => _T.localScale = Vector3.Lerp(a, _End, p); });
		}

		public static Tween DOScale(this Transform _T, float _End, float _Duration)
		{
			return _T.DOScale(Vector3.one * _End, _Duration);
		}

		public static Tween DOLocalMoveY(this Transform _T, float _End, float _Duration)
		{
			return new Tween(_T, _Duration, () => { float a = _T.localPosition.y; return p => { Vector3 v = _T.localPosition; v.y = a + (_End - a) * p; _T.localPosition = v; }; });
		}

		public static Tween DOColor(this SpriteRenderer _R, Color _End, float _Duration)
		{
			return new Tween(_R, _Duration, () => { Color a = _R.color; return p => _R.color = Color.Lerp(a, _End, p); });
		}

		public static Tween DOFade(this Image _I, float _End, float _Duration)
		{
			return new Tween(_I, _Duration, () => { float a = _I.color.a; return p => { Color c = _I.color; c.a = a + (_End - a) * p; _I.color = c; }; });
		}
	}
}
