// Stand-in for the screen of Xamarin.Forms' Android platform: prints the top page as text and
// carries out the commands typed for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Where the real Android platform draws native views and takes touches, this stub prints each
    /// visible view of the top page as a line of text and acts on typed commands that name views by
    /// the page's non-public fields; views that Describir does not list, such as layouts, print no
    /// line of their own.
    /// </summary>
    internal static class Pantalla
    {
        public const string Ayuda = "commands: type NAME TEXT, tap NAME, pick NAME INDEX, quit";

        static Page Superior()
        {
            var modales = Application.Current.NavigationProxy.ModalStack;
            return modales.Count > 0 ? modales[modales.Count - 1] : Application.Current.MainPage;
        }

        public static void Imprimir(TextWriter salida)
        {
            Page pagina = Superior();
            salida.WriteLine($"== {pagina.GetType().Name}: {pagina.Title} ==");
            var nombres = Nombres(pagina);
            foreach (Element vista in Visibles(pagina))
            {
                nombres.TryGetValue(vista, out string nombre);
                string linea = Describir(vista, nombre);
                if (linea != null)
                    salida.WriteLine(linea);
            }
        }

        /// <summary>Carries out one command; false when it is quit.</summary>
        public static bool Ejecutar(string linea, TextWriter salida)
        {
            string[] partes = linea.Split(' ', 3);
            string nombre = partes.Length > 1 ? partes[1] : "";
            switch (partes[0])
            {
                case "":
                    return true;
                case "quit":
                    return false;
                case "type" when Buscar(nombre) is InputView campo:
                    campo.Text = partes.Length > 2 ? partes[2] : "";
                    return true;
                case "tap" when Buscar(nombre) is Button boton && boton.IsEnabled:
                    ((IButtonController)boton).SendClicked();
                    return true;
                case "pick" when Buscar(nombre) is Picker lista && partes.Length > 2 && int.TryParse(partes[2], out int indice):
                    lista.SelectedIndex = indice;
                    return true;
                case "type":
                case "tap":
                case "pick":
                    salida.WriteLine($"no {nombre} to {partes[0]} on this screen");
                    return true;
                default:
                    salida.WriteLine(Ayuda);
                    return true;
            }
        }

        static Element Buscar(string nombre)
        {
            Page pagina = Superior();
            var nombres = Nombres(pagina);
            return Visibles(pagina).FirstOrDefault(vista => nombres.TryGetValue(vista, out string n) && n == nombre);
        }

        /// <summary>The page's x:Name fields, by the view they hold.</summary>
        static Dictionary<Element, string> Nombres(Page pagina)
        {
            var nombres = new Dictionary<Element, string>();
            foreach (FieldInfo campo in pagina.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (campo.GetValue(pagina) is Element vista)
                    nombres.TryAdd(vista, campo.Name);
            }
            return nombres;
        }

        /// <summary>Each visible view under <paramref name="elemento"/>, in tree order; a list's rows are its own.</summary>
        static IEnumerable<Element> Visibles(Element elemento)
        {
            foreach (Element hijo in elemento.LogicalChildren)
            {
                if (hijo is VisualElement visual && !visual.IsVisible)
                    continue;
                yield return hijo;
                if (hijo is ListView)
                    continue;
                foreach (Element nieto in Visibles(hijo))
                    yield return nieto;
            }
        }

        static string Describir(Element vista, string nombre)
        {
            string n = nombre == null ? "" : " " + nombre;
            switch (vista)
            {
                case Label etiqueta:
                    return $"label{n}: {etiqueta.Text}";
                case Entry entrada:
                    return $"entry{n}: {entrada.Text}";
                case Editor editor:
                    return $"editor{n}: {editor.Text}";
                case Button boton:
                    return $"button{n}: {(string.IsNullOrEmpty(boton.Text) ? Fuente(boton.ImageSource) : boton.Text)}";
                case Image imagen:
                    return $"image{n}: {Fuente(imagen.Source)}";
                case Picker lista:
                    var opciones = lista.Items.Select((texto, i) => $" | {i}: {texto}");
                    return $"picker{n}: {lista.Title}{string.Concat(opciones)} | selected: {lista.SelectedItem ?? "none"}";
                case WebView web:
                    return $"web{n}: {(web.Source as UrlWebViewSource)?.Url}";
                case ListView filas:
                    return Filas(filas, n);
                default:
                    return null;
            }
        }

        static string Filas(ListView lista, string n)
        {
            var lineas = new List<string> { $"list{n}:" };
            if (lista.Header is View cabecera)
                lineas.Add("  header: " + Textos(cabecera));
            // Every item gets a row here, where a real ListView on Android builds only the rows in
            // view.
            foreach (object item in lista.ItemsSource ?? Array.Empty<object>())
            {
                var celda = (ViewCell)lista.ItemTemplate.CreateContent();
                celda.BindingContext = item;
                lineas.Add("  row: " + Textos(celda.View));
            }
            return string.Join(Environment.NewLine, lineas);
        }

        static string Textos(View vista)
        {
            var etiquetas = new[] { vista }.Concat(Visibles(vista)).OfType<Label>();
            return string.Join(" | ", etiquetas.Select(etiqueta => etiqueta.Text));
        }

        static string Fuente(ImageSource fuente)
        {
            switch (fuente)
            {
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FileImageSource archivo:
                    return archivo.File;
                case StreamImageSource _:
                    return "(picture)";
                default:
                    return "";
            }
        }
    }
}
