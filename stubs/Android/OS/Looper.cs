// Stand-in for Android.OS.Looper (Mono.Android): runs the main thread's queue. Here it also runs the
// text screen: it prints the top page once the main thread is idle, then reads a command.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;

namespace Android.OS
{
    public static class Looper
    {
        public static void Loop()
        {
            var hilo = Xamarin.Forms.Forms.Hilo;
            while (true)
            {
                hilo.Bombear(() => hilo.Ocioso);
                Pantalla.Imprimir(Console.Out);
                Task<string> lectura = Task.Run(() => Console.In.ReadLine());
                hilo.Bombear(() => lectura.IsCompleted);
                if (lectura.Result == null)
                    return;
                Console.WriteLine("> " + lectura.Result);
                if (!Pantalla.Ejecutar(lectura.Result.Trim(), Console.Out))
                    return;
            }
        }

        /// <summary>
        /// Runs the screen with <paramref name="input"/> as standard input until it ends or says quit,
        /// and returns what was printed meanwhile.
        /// </summary>
        public static string Run(TextReader input)
        {
            TextReader entrada = Console.In;
            TextWriter salida = Console.Out;
            var texto = new StringWriter();
            Console.SetIn(input);
            Console.SetOut(texto);
            try
            {
                Loop();
            }
            finally
            {
                Console.SetIn(entrada);
                Console.SetOut(salida);
            }
            return texto.ToString();
        }
    }
}
