// STAND-IN: a small replacement for vibSIM's separate solver program (Solver/vibTAN_e56.exe),
// which cannot be had here. It reads the calculation text that TProject.Calculate writes, integrates
// a plain model in time and writes the result file that TProject.SolverExited reads.
//
// Model: the frame is a rigid body (x, y, psi) of the project's mass and rotational inertia on the
// bearing's springs c and dampers b. Friction acts against the frame's velocity with the forces
// mu*m*g + F (x, y) and the moment mu_psi*m*g*1m + M_psi (psi); gravity pulls in -y when the project
// sets it. Each active rotor turns in its direction (not set counts as positive) at excenter 1's
// initial speed from its initial position (degrees); excenter 2 sits at that angle plus alpha(t)
// from the motion table (radians, linear between its points) or plus its own initial position. Each
// excenter pulls with m*r*omega^2 at its rotor's position. Classical Runge-Kutta with a fixed step
// no larger than the time increment. Angles phi and alpha are written in radians, as vibSIM labels
// them.
//
// Output: "<base>.vou", one line per time increment: t, then for d = 0, 1, 2 the d-th time
// derivative of x, y, psi and of phi of each active rotor, then for d = 0, 1, 2 that of alpha of each
// rotor with a motion record. Standard output: "P <fraction done>", log lines, and finally
// "Rueckkehrcode <n>": 0 finished, 1 input cannot be run, 2 state no longer finite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace vibTAN
{
    class Rotor
    {
        public int Number, Dir = 1;
        public double Xi, Eta, Phi0, Omega, Offset2;
        public double[] Mass = new double[3], Radius = new double[3];
        public double[] AlphaT, Alpha;

        public double Phi(double t, double t0) { return Phi0 + Dir * Omega * (t - t0); }

        /// <summary>Alpha and its rate, linear between the table's points.</summary>
        public void MotionAt(double t, out double a, out double da)
        {
            int i = 1;
            while (i < AlphaT.Length - 1 && AlphaT[i] < t) i++;
            if (AlphaT.Length < 2) { a = Alpha[0]; da = 0; return; }
            da = (Alpha[i] - Alpha[i - 1]) / (AlphaT[i] - AlphaT[i - 1]);
            if (t <= AlphaT[0]) { a = Alpha[0]; da = 0; return; }
            if (t >= AlphaT[AlphaT.Length - 1]) { a = Alpha[Alpha.Length - 1]; da = 0; return; }
            a = Alpha[i - 1] + da * (t - AlphaT[i - 1]);
        }
    }

    static class Program
    {
        const double G = 9.81, Deg = Math.PI / 180;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static double M, J, Cx, Cy, Cpsi, Bx, By, Bpsi, MuX, MuY, MuPsi, Fx, Fy, Mpsi, T0;
        static bool Gravity;
        static List<Rotor> Rotors = new List<Rotor>();

        static int Main(string[] args)
        {
            int code = Run(args);
            Console.WriteLine("Rueckkehrcode {0}", code);
            return code;
        }

        static double[] Reals(string line)
        {
            return line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, Inv)).ToArray();
        }

        static int Run(string[] args)
        {
            double[] control = null;
            try
            {
                string[] lines = File.ReadAllLines(args[0]);
                for (int i = 0; i + 1 < lines.Length; i += 2)
                {
                    int[] h = lines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                    Rotor r = h[0] == 0 && h[1] > 0 ? Rotors.FirstOrDefault(x => x.Number == h[1]) : null;
                    if (h[0] == 0 && h[1] > 0 && h[2] == 3)
                    {
                        double[][] pairs = File.ReadAllLines(lines[i + 1].Trim()).Select(Reals).Where(p => p.Length > 1).ToArray();
                        r.AlphaT = pairs.Select(p => p[0]).ToArray();
                        r.Alpha = pairs.Select(p => p[1]).ToArray();
                        continue;
                    }
                    double[] v = Reals(lines[i + 1]);
                    if (h[0] == 0 && h[1] == 0) { M = v[0]; J = v[1]; Gravity = h[3] > 0; }
                    else if (h[0] == 0 && h[2] == 0)
                        Rotors.Add(new Rotor { Number = h[1], Dir = h[3] < 0 ? -1 : 1, Xi = v[0], Eta = v[1] });
                    else if (h[0] == 0)
                    {
                        r.Mass[h[2]] = v[0]; r.Radius[h[2]] = v[1];
                        if (h[2] == 1) { r.Phi0 = v[3] * Deg; r.Omega = v[4] * Math.PI / 30; } else r.Offset2 = v[3] * Deg;
                    }
                    else if (h[0] == 1) { Cx = v[0]; Cy = v[1]; Cpsi = v[2]; Bx = v[3]; By = v[4]; Bpsi = v[5]; }
                    else if (h[0] == 2) { MuX = v[0]; MuY = v[1]; MuPsi = v[2]; Fx = v[3]; Fy = v[4]; Mpsi = v[5]; }
                    else if (h[0] == 9) control = v;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("input cannot be read: {0}", e.Message);
                return 1;
            }
            if (control == null || control[1] <= control[0] || control[2] <= 0)
            {
                Console.WriteLine("input cannot be run: no control record, end time not after start time or no time increment");
                return 1;
            }
            T0 = control[0];
            double dt = control[2];
            int steps = (int)Math.Round((control[1] - T0) / dt);
            // Step: a tenth of the fastest period or rate of the model, at most the increment.
            double fast = new[] { Math.Sqrt(Cx / M), Math.Sqrt(Cy / M), Math.Sqrt(Cpsi / J), Bx / M, By / M, Bpsi / J }
                .Concat(Rotors.Select(r => r.Omega)).Where(w => w > 0 && !double.IsInfinity(w)).DefaultIfEmpty(0).Max();
            int sub = Math.Min(100000, Math.Max(1, (int)Math.Ceiling(dt * fast / 0.1)));
            Console.WriteLine("vibTAN stand-in: {0} rotors, t = {1} .. {2} s, {3} output steps, {4} sub-steps each",
                Rotors.Count, T0, control[1], steps, sub);

            string output = Path.ChangeExtension(args[0], ".vou");
            double[] s = new double[6];
            using (StreamWriter w = new StreamWriter(output))
                for (int k = 0; k <= steps; k++)
                {
                    double t = T0 + k * dt;
                    if (k > 0)
                        for (int j = 0; j < sub; j++)
                            s = RungeKutta(s, t - dt + j * dt / sub, dt / sub);
                    double[] a = Acceleration(t, s);
                    if (s.Concat(a).Any(x => double.IsNaN(x) || double.IsInfinity(x)))
                    {
                        Console.WriteLine("state not finite at t = {0} s", t);
                        return 2;
                    }
                    w.WriteLine(Line(t, s, a));
                    if (k % Math.Max(1, steps / 50) == 0)
                        Console.WriteLine("P {0}", ((double)k / steps).ToString(Inv));
                }
            Console.WriteLine("results written to {0}", Path.GetFileName(output));
            return 0;
        }

        static string Line(double t, double[] s, double[] a)
        {
            List<double> v = new List<double> { t };
            for (int d = 0; d < 3; d++)
            {
                for (int c = 0; c < 3; c++) v.Add(d == 0 ? s[c] : d == 1 ? s[c + 3] : a[c]);
                foreach (Rotor r in Rotors) v.Add(d == 0 ? r.Phi(t, T0) : d == 1 ? r.Dir * r.Omega : 0);
            }
            List<double[]> alpha = new List<double[]>();
            foreach (Rotor r in Rotors.Where(x => x.AlphaT != null))
            {
                double al, da;
                r.MotionAt(t, out al, out da);
                alpha.Add(new[] { al, da, 0 });
            }
            for (int d = 0; d < 3; d++) v.AddRange(alpha.Select(x => x[d]));
            return string.Join(" ", v.Select(x => x.ToString("R", Inv)));
        }

        static double[] RungeKutta(double[] s, double t, double h)
        {
            double[] k1 = Rate(t, s), k2 = Rate(t + h / 2, Add(s, k1, h / 2)), k3 = Rate(t + h / 2, Add(s, k2, h / 2)), k4 = Rate(t + h, Add(s, k3, h));
            return s.Select((x, i) => x + h / 6 * (k1[i] + 2 * k2[i] + 2 * k3[i] + k4[i])).ToArray();
        }

        static double[] Add(double[] s, double[] k, double h) { return s.Select((x, i) => x + h * k[i]).ToArray(); }

        static double[] Rate(double t, double[] s)
        {
            double[] a = Acceleration(t, s);
            return new[] { s[3], s[4], s[5], a[0], a[1], a[2] };
        }

        /// <summary>Accelerations of x, y and psi for the state s = (x, y, psi, x', y', psi').</summary>
        static double[] Acceleration(double t, double[] s)
        {
            double fx = -Cx * s[0] - Bx * s[3] - (MuX * M * G + Fx) * Math.Sign(s[3]);
            double fy = -Cy * s[1] - By * s[4] - (MuY * M * G + Fy) * Math.Sign(s[4]) - (Gravity ? M * G : 0);
            double mp = -Cpsi * s[2] - Bpsi * s[5] - (MuPsi * M * G + Mpsi) * Math.Sign(s[5]);
            double cos = Math.Cos(s[2]), sin = Math.Sin(s[2]);
            foreach (Rotor r in Rotors)
            {
                double px = r.Xi * cos - r.Eta * sin, py = r.Xi * sin + r.Eta * cos;
                double phi = r.Phi(t, T0), al = r.Offset2, da = 0;
                if (r.AlphaT != null) r.MotionAt(t, out al, out da);
                for (int e = 1; e < 3; e++)
                {
                    double angle = e == 1 ? phi : phi + al, omega = r.Dir * r.Omega + (e == 1 ? 0 : da);
                    double f = r.Mass[e] * r.Radius[e] * omega * omega, ex = f * Math.Cos(angle), ey = f * Math.Sin(angle);
                    fx += ex; fy += ey; mp += px * ey - py * ex;
                }
            }
            return new[] { fx / M, fy / M, mp / J };
        }
    }
}
