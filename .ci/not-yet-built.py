#!/usr/bin/env python3
"""Recomputes each project's not-yet-built.txt: builds every file of the project, moves the files that fail to
compile onto the list, and builds again until what is left compiles. Prints the files that were not on the old
list (a file that used to build must be mended, never put back on the list).
Usage: python3 .ci/not-yet-built.py [project.csproj ...]   (default: the projects in build order)"""
import glob, os, re, subprocess, sys

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
ORDER = ["005_ZalroTro/ZalroTro.csproj", "004_DalleTra/DalleTra.csproj", "001_ServerManager/ServerManager.Lib.csproj",
         "002_ServerManagerService/ServerManagerService.csproj", "003_ServerManager/ServerManager.csproj"]
ERR = re.compile(r"^(?:\s*\d+>)?(.+?\.cs)\(\d+,\d+\): error (CS\d+)", re.M)

def build(proj):
    r = subprocess.run(["dotnet", "build", proj, "--no-dependencies", "-nologo", "-v:q", "-clp:NoSummary"],
                       cwd=ROOT, capture_output=True, text=True)
    return r.returncode, r.stdout + r.stderr

def main(projs):
    subprocess.run(["dotnet", "restore", "ServerManager.sln", "-v:q"], cwd=ROOT, check=True)
    for stub in sorted(glob.glob(os.path.join(ROOT, "stubs", "*", "*.csproj"))):  # the stand-ins the projects use
        subprocess.run(["dotnet", "build", stub, "-nologo", "-v:q", "-clp:NoSummary"], cwd=ROOT, check=True)
    added = []
    for proj in projs:
        pdir = os.path.join(ROOT, os.path.dirname(proj))
        listfile = os.path.join(pdir, "not-yet-built.txt")
        old = set(open(listfile).read().split()) if os.path.exists(listfile) else set()
        out = set()
        while True:
            open(listfile, "w").write("".join(f + "\n" for f in sorted(out)))
            rc, log = build(proj)
            bad = {os.path.relpath(os.path.join(ROOT, m.group(1)) if not os.path.isabs(m.group(1)) else m.group(1), pdir)
                   for m in ERR.finditer(log)}
            bad = {b for b in bad if not b.startswith("..") and not b.startswith("obj")}
            print(f"{proj}: {len(out)} out, {len(bad)} more fail, rc={rc}", flush=True)
            if not bad:
                if rc != 0:  # an error no file is named for: leave the list as it was
                    open(listfile, "w").write("".join(f + "\n" for f in sorted(old)))
                    print(log[-4000:])
                    sys.exit(1)
                break
            out |= bad
        if not out:
            os.remove(listfile)
        added += [os.path.join(os.path.dirname(proj), f) for f in sorted(out - old)]
    if added:
        print("Not on the old list:\n  " + "\n  ".join(added))

if __name__ == "__main__":
    main(sys.argv[1:] or ORDER)
