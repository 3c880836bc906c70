/*
 * Smooth 3D gradient noise. GetNoise gives a value in [0, 1] that changes smoothly as the point
 * moves (0.5 on the whole-number grid); the shakes map it to [-1, 1] for their offsets.
 */
using System;

namespace Util
{
	public static class Noise
	{
		// 0..255 shuffled once with a fixed seed and repeated, so a lookup never has to wrap.
		private static readonly int[] perm = BuildPermutation();

		private static int[] BuildPermutation()
		{
			int[] p = new int[512];
			for (int i = 0; i < 256; i++)
			{
				p[i] = i;
			}

			uint seed = 20170u;
			for (int i = 255; i > 0; i--)
			{
				seed = seed * 1664525u + 1013904223u;
				int j = (int)((seed >> 8) % (uint)(i + 1));
				int t = p[i];
				p[i] = p[j];
				p[j] = t;
			}

			for (int i = 0; i < 256; i++)
			{
				p[256 + i] = p[i];
			}
			return p;
		}

		public static float GetNoise(double x, double y, double z)
		{
			double fx = Math.Floor(x), fy = Math.Floor(y), fz = Math.Floor(z);
			int xi = (int)fx & 255, yi = (int)fy & 255, zi = (int)fz & 255;
			x -= fx;
			y -= fy;
			z -= fz;

			double u = Fade(x), v = Fade(y), w = Fade(z);

			int a = perm[xi] + yi, aa = perm[a] + zi, ab = perm[a + 1] + zi;
			int b = perm[xi + 1] + yi, ba = perm[b] + zi, bb = perm[b + 1] + zi;

			double n = Lerp(w,
				Lerp(v, Lerp(u, Grad(perm[aa], x, y, z), Grad(perm[ba], x - 1, y, z)),
						Lerp(u, Grad(perm[ab], x, y - 1, z), Grad(perm[bb], x - 1, y - 1, z))),
				Lerp(v, Lerp(u, Grad(perm[aa + 1], x, y, z - 1), Grad(perm[ba + 1], x - 1, y, z - 1)),
						Lerp(u, Grad(perm[ab + 1], x, y - 1, z - 1), Grad(perm[bb + 1], x - 1, y - 1, z - 1))));

			return (float)Math.Min(1.0, Math.Max(0.0, n * 0.5 + 0.5));
		}

		// 6t^5 - 15t^4 + 10t^3: eases each cell so the noise has no creases at cell edges.
		private static double Fade(double t)
		{
			return t * t * t * (t * (t * 6 - 15) + 10);
		}

		private static double Lerp(double t, double a, double b)
		{
			return a + t * (b - a);
		}

		// Dot product of the offset with one of 12 cube-edge directions picked by the hash.
		private static double Grad(int hash, double x, double y, double z)
		{
			int h = hash & 15;
			double g1 = h < 8 ? x : y;
			double g2 = h < 4 ? y : (h == 12 || h == 14 ? x : z);
			return ((h & 1) == 0 ? g1 : -g1) + ((h & 2) == 0 ? g2 : -g2);
		}
	}
}
