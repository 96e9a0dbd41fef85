/*
 * Handles login and passwords over IUsuarioRepository. Each lookup calls Obter with one kind of
 * key set. Both password changes load the user, set Senha and the change-at-next-login flag, then
 * save through the repository's AlterarSenha.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using PortalParceiro.Business.Contracts;
using PortalParceiro.Business.Entities;

namespace PortalParceiro.Business.Services
{
    public class UsuarioService : IUsuarioService
    {
        /// <summary>
        /// 56 characters: upper- and lower-case letters without I, O, l and o, plus the digits 2 to
        /// 9.
        /// </summary>
        private const string CaracteresSenha = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
        private const int TamanhoSenha = 8;

        private readonly IUsuarioRepository _usuarioRepository;

        public UsuarioService(IUsuarioRepository usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        public Usuarios Autenticar(string login, string senha)
        {
            // No match gives null, not an exception; senha is passed on as received.
            return _usuarioRepository.Obter(null, login, senha).FirstOrDefault();
        }

        public string NovaSenha()
        {
            var bytes = new byte[TamanhoSenha];
            using (var gerador = RandomNumberGenerator.Create())
                gerador.GetBytes(bytes);

            // Each random byte picks one character by remainder; e.g. byte 200 gives 200 % 56 =
            // 32, the letter i.
            return new string(bytes.Select(b => CaracteresSenha[b % CaracteresSenha.Length]).ToArray());
        }

        public Usuarios RecuperarSenha(int idEmpresa, int idUsuario, string siglaModulo, string estacaoTrabalho, string url, string login, string senha)
        {
            var usuario = _usuarioRepository.Obter(null, login, null).FirstOrDefault();
            // An unknown login throws, with the login in the message.
            if (usuario == null)
                throw new Exception("Usuário " + login + " não encontrado!");

            usuario.Senha = senha;
            usuario.AltSenhaPrxLogin = 1;
            _usuarioRepository.AlterarSenha(idEmpresa, idUsuario, siglaModulo, estacaoTrabalho, url, usuario);
            return usuario;
        }

        public void AlterarSenha(int idEmpresa, int idUsuario, string siglaModulo, string estacaoTrabalho, string url, string senha, string codigoHashDaSenha)
        {
            // First throws InvalidOperationException when no user has this id; idUsuario is both
            // the user changed and the acting user passed on.
            var usuario = _usuarioRepository.Obter(idUsuario, null, null).First();
            usuario.Senha = codigoHashDaSenha;
            usuario.AltSenhaPrxLogin = 0;
            _usuarioRepository.AlterarSenha(idEmpresa, idUsuario, siglaModulo, estacaoTrabalho, url, usuario);
        }
    }
}
