using System;
using System.Runtime.InteropServices;

namespace AppServerClient
{
    /// <summary>
    /// COM interface with a fixed GUID. Adding, removing or reordering members changes the vtable
    /// that existing COM clients were compiled against.
    /// </summary>
    [ComVisibleAttribute(true)]
    [GuidAttribute("607AF673-24D5-4828-A2A9-E89A07D074D1")]
    public interface IJallaRo
    {
        /// <summary>
        /// coloca el appserver
        /// </summary>
        void Set_Appserver(string valueA, string valueB);

        /// <summary>
        /// validacion el nombre usuario y la clave del programa pProg
        /// </summary>
        /// <param name="pDataIN">object[0] = Codigo del Programa pProg  \n
        /// object[1] = Nombre del Usuario \n
        /// object[2] = Clave del Usuario \n </param>
        /// <param name="pDataOUT">Arreglo con los datos por defecto del programa y el usuario \n
        /// object[0] = pgprog_prog (Codigo del programa) \n
        /// object[1] = pg_emple (Cedula (Usuario)) \n
        /// object[2] = pg_nomemple (Nombre (Usuario)) \n
        /// object[3] = pg_pago (Clave (Usuario)) \n
        /// object[4] = pg_esaact (Estado (Usuario)) \n
        /// object[5] = pg_delpyg (Tipo (Usuario)) \n
        /// object[6] = pg_delpg (Centro costo (Usuario)) \n
        /// object[7] = pgprog_nomprog (Nombre programa) \n
        /// object[8] = pgprog_conopc (Opciones del programa) \n
        /// object[9] = pgprog_pagpgr (Path del programa) \n
        /// object[10] = pgprog_indsis (Ventanas Multiples) \n
        /// object[11] = pgprog_esaprg (Estado programa) \n
        /// object[12] = pgprog_tipprg (Tipo programa) \n
        /// object[13] = pta_codemp (Codigo empresa por defecto) \n
        /// object[14] = pta_dementi (Descripcion de la empresa por defecto ) \n
        /// object[15] = pta_tipide (Tipo Identificación de la empresa por defecto) \n
        /// object[16] = pta_numide (Identificación de la empresa por defecto) \n
        /// object[17] = pta_dirppal (Descripcion de la empresa por defecto) \n
        /// object[18] = pta_esaact (Estado de la empresa por defecto) \n
        /// object[19] = cj_contador (Contador) \n
        /// object[20] = cj_numide (Número de identificación) \n
        /// object[21] = cj_comiden (Comentario en identificación) \n
        /// object[22] = cj_nomcaj (Nombre del cajero) \n
        /// object[23] = cj_nomequ (Nombre del quipo) \n
        /// object[24] = cj_nomusu (Nombre del usuario) \n
        /// object[25] = cj_fecapl (Fecha) \n
        /// object[26] = cj_horapl (Hora) \n
        /// object[27] = cj_diafes (El día es festivo) \n
        /// object[28] = cj_nconexiN (Número de conexiones) \n
        /// object[29] = cj_numservicios (Número de servicios) \n
        /// object[30] = cj_numservicios_sinclave (Número de servicios sin clave) \n
        /// object[31] = cj_numintentos (Número de intentos)
        /// </param>
        /// <param name="pStError">Texto con el error en el SERVIDOR</param>
        /// <returns>0 si fue correcto el LOGIN y 1 si fue incorrecto</returns>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        /// <summary>
        /// ejecuta procedimiento almacenado
        /// </summary>
        /// <param name="pDataIN">
        /// object[0] = Procedimiento almacenado \n
        /// object[n] = Parametros de entrada
        /// </param>
        /// <param name="pDataOUT">Arreglo con los parametros de salida</param>
        int Generic(object pDataIN, out object pDataOUT);

        /// <summary>
        /// obtener la fecha y hora del servidor
        /// </summary>
        DateTime BuscarFechaServidor();

        /// <summary>
        /// coloca el campo cj_diafes falso
        /// </summary>
        /// <param name="pStCodProg">codigo del programa CAXGEN O SISV</param>
        void ActualizarSalidas(string pStCodProg);

        /// <summary>
        /// obtener path del programa
        /// </summary>
        /// <param name="pArrPrograma">Arreglo con el codigo del Programa</param>
        /// <param name="pStParams">Cadena de conexion</param>
        /// <param name="pDataOUT">Arreglo parametros de salida</param>
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        /// <summary>
        /// envia mensajes
        /// </summary>
        /// <param name="pDataIN">Arreglo programa \n
        /// object[0] = programa \n
        /// object[1] = cedula del usuario (cuando un mensaje es para un usuario especifico)\n
        /// object[2] = usuario (cuando un mensaje es para un usuario especifico) \n
        /// object[3] = clave (cuando un mensaje es para un usuario especifico) \n
        /// object[4] = asunto \n
        /// object[5] = mensaje \n
        /// object[6] = fecha y hora \n
        /// object[7] = tipo mensaje \n
        /// object[8] = Centro Costo \n
        /// object[9] = cedula que envia el mensaje \n
        /// object[10] = clave usuario que envia
        /// </param>
        /// <returns>-1 si hubo error o mas de 0 si todo esta bien</returns>
        int GenerarRMT(object pDataIN);

        /// <summary>
        /// Asigna la empresa con la que se esta trabajando al objeto unico.
        /// </summary>
        /// <param name="pDataIN">
        /// object[0] = empresa
        /// </param>
        void AsignaEmpresa(object pDataIN);

        /// <summary>
        /// obtener el siguiente número para rmt_trans
        /// </summary>
        /// <param name="pDataIN">
        /// object[0] = programa \n
        /// object[1] = Tipo operacion (C=Calcula el consecutivo siguiente y no hace commit de la invoación, I=Calcula el consecutivo siguiente y hace commit de la invoación,
        /// D=Disminuye el consecutivo siguiente del registro en rmt_trans, A=Devuelve el consecutivo siguiente del registro en rmt_trans)
        /// </param>
        /// <param name="pDataOUT">numero siguiente en rmt_trans</param>
        /// <param name="pStError">Texto con el error en el SERVIDOR</param>
        /// <returns>0 si todo bien o 1 si hubo algun error</returns>
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
