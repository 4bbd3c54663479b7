<%@ Application Inherits="Dalrazo.B2B.Ejemplo.Aplicacion" Language="C#" %>
