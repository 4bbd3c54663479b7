namespace Dalrazo.b2b.models
{
    /// <summary>
    /// Petición del menú de un usuario de una empresa.
    /// </summary>
    public class Menu_Peticion
    {
        /// <summary>
        /// Código del grupo de empresas.
        /// </summary>
        public string EmpgrupoCod { get; set; }

        /// <summary>
        /// Código de la empresa.
        /// </summary>
        public string EmpCod { get; set; }

        /// <summary>
        /// Código del usuario.
        /// </summary>
        public string UsrnomCod { get; set; }
    }
}
